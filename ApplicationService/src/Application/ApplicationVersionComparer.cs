/*
 * Orders dotted version strings numerically, part by part, so that "1.10" sorts after "1.9"; null
 * or empty strings sort before any non-empty one.
 */
using ApplicationService.Contract.Application;
using System;

namespace ApplicationService.Application
{
    public class ApplicationVersionComparer : IApplicationVersionComparer
    {
        private const char _appVersionDelimiter = '.';

        public int Compare(string x, string y)
        {
            if (string.IsNullOrEmpty(x)
                && string.IsNullOrEmpty(y))
            {
                return 0;
            }
            if (string.IsNullOrEmpty(x))
            {
                return -1;
            }
            if (string.IsNullOrEmpty(y))
            {
                return 1;
            }

            var leftSideParts = x.Split(new char[] { _appVersionDelimiter });
            var rightSideParts = y.Split(new char[] { _appVersionDelimiter });

            // Only the positions both strings share are compared, and a position where either part
            // is not an integer is skipped rather than decided.
            for (int i = 0; i < Math.Min(leftSideParts.Length, rightSideParts.Length); i++)
            {
                var hasLeftSideValue = int.TryParse(leftSideParts[i], out var leftSideIntValue);
                var hasRightSideValue = int.TryParse(rightSideParts[i], out var rightSideIntValue);
                if (hasLeftSideValue && hasRightSideValue)
                {
                    if (leftSideIntValue != rightSideIntValue)
                    {
                        return leftSideIntValue.CompareTo(rightSideIntValue);
                    }
                }
            }
            // When every shared part matches, the string with more parts is greater, so "1.2.0"
            // compares above "1.2".
            if (leftSideParts.Length == rightSideParts.Length)
            {
                return 0;
            }
            if (leftSideParts.Length > rightSideParts.Length)
            {
                return 1;
            }

            return -1;
        }
    }
}

/*
 * Tests whether a string contains another under the given comparison, throwing on either null
 * argument; an empty value always matches because IndexOf returns 0 for it.
 */
using System;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class StringExtensions
    {
        public static bool Contains(this string str, string value, StringComparison comparisonType)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            if (value == null)
                throw new ArgumentNullException(nameof(value));

            return str.IndexOf(value, comparisonType) >= 0;
        }
    }
}

/*
 * Builds an issue's client id as its profile code, a hyphen and its number zero-padded to the
 * profile's Digits. A null issue gives null.
 */
using JetBrains.Annotations;

namespace Business.Contract.Extension.Model.Issue
{
    public static class IssueExtensions
    {
        [CanBeNull]
        public static string GetClientId(this Contract.Model.Issue.IIssue issue)
        {
            if (issue == null)
            {
                return null;
            }

            var profile = issue.IssueProfile;
            // With no Number this stays empty, so the result ends in the hyphen, for example
            // "ABC-".
            var number = string.Empty;
            
            if (issue.Number.HasValue)
            {
                // With Digits 4 and Number 7, the format is "D4" and the text is "0007".
                number = issue.Number.Value.ToString("D" + profile.Digits);
            }

            return profile.Code + "-" + number;
        }
    }
}

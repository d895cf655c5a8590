/*
 * Formats an issue for logs with its Id, the profile's Id and Title, and the template's Code and
 * Title. A null profile or template leaves those values empty, and a null issue yields "null".
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Issue
{
	public static class IssueExtensions
	{
		public static string ToLogString(this IIssue issue)
		{
			if (issue == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", issue.Id },
				{ "IssueProfileId", issue.IssueProfile?.Id },
				{ "IssueProfileTitle", issue.IssueProfile?.Title },
				{ "IssueTemplateCode", issue.IssueTemplate?.Code },
				{ "IssueTemplateTitle", issue.IssueTemplate?.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}

/*
 * Formats an issue template for logs with its Id, Code and Title through the shared key-value
 * helper, returning the literal "null" for a null template.
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Issue
{
	public static class IssueTemplateExtensions
	{
		public static string ToLogString(this IIssueTemplate issueTemplate)
		{
			if (issueTemplate == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", issueTemplate.Id },
				{ "Code", issueTemplate.Code },
				{ "Title", issueTemplate.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}

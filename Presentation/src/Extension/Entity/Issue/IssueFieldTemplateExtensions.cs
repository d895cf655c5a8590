/*
 * Formats an issue field template for logs as Id, Property and ContentType in the shared
 * "[Key:Value,...]" form. Unlike the form variant it has no Page, and null yields "null".
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Issue
{
	public static class IssueFieldTemplateExtensions
	{
		public static string ToLogString(this IIssueFieldTemplate issueFieldTemplate)
		{
			if (issueFieldTemplate == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", issueFieldTemplate.Id },
				{ "Property", issueFieldTemplate.Property },
				{ "ContentType", issueFieldTemplate.ContentType.ToString() }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}

/*
 * Issue field history entry with no value. It records only the field template and the metadata
 * passed to the constructor.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using JetBrains.Annotations;

namespace Business.Contract.Service.Issue
{
	public sealed class EmptyIssueFieldHistoryInfo : BaseIssueFieldHistoryInfo, IEmptyFieldHistoryInfo
	{
		public EmptyIssueFieldHistoryInfo([NotNull] IIssueFieldTemplate issueFieldTemplate, [NotNull] IIssueFieldHistoryMetaData meta)
		{
			IssueFieldTemplate = issueFieldTemplate;
			MetaData = meta;
		}
	}
}

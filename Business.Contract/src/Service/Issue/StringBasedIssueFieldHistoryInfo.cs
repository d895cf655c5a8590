/*
 * Issue field history entry whose value is a string, which may be null. The template, value and
 * metadata are all set once in the constructor.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Contract.Service.Issue
{
	public sealed class StringBasedIssueFieldHistoryInfo : BaseIssueFieldHistoryInfo<string>
	{
		public StringBasedIssueFieldHistoryInfo(IIssueFieldTemplate issueFieldTemplate, string value, IIssueFieldHistoryMetaData meta)
		{
			IssueFieldTemplate = issueFieldTemplate;
			Value = value;
			MetaData = meta;
		}

		/// <inheritdoc/>
		public override string Value { get; }
	}
}

/*
 * History metadata carrying the user id recorded by a created-by-user issue field.
 */
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
	public interface ICreatedByUserIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        string UserId { get; }
    }
}

/*
 * History metadata carrying the team id for created-by-team issue fields.
 */
namespace Business.Contract.Model.Issue.Field.MetaData
{
	public interface ICreatedByTeamIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        string TeamId { get; }
    }
}

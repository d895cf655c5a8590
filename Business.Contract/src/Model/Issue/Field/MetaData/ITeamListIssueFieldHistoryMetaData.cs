/*
 * History metadata holding the team id chosen in a team list field.
 */
namespace Business.Contract.Model.Issue.Field.MetaData
{
    public interface ITeamListIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        string TeamId { get; }
    }
}

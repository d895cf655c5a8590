/*
 * Team list field metadata stores one team id as a plain string next to the inherited
 * DataInputInfo.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class TeamListIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData, ITeamListIssueFieldHistoryMetaData
    {
        public string TeamId { get; set; }
    }
}

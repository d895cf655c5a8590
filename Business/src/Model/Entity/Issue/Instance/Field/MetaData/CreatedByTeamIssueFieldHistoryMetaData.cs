/*
 * Created-by-team field metadata: the inherited DataInputInfo plus the team's id as a plain
 * string.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class CreatedByTeamIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData,
        ICreatedByTeamIssueFieldHistoryMetaData
    {
        public string TeamId { get; set; }
    }
}

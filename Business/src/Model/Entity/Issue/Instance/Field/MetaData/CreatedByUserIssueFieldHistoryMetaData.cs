/*
 * Created-by-user field metadata: the inherited DataInputInfo plus the user's id as a plain
 * string.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class CreatedByUserIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData,
        ICreatedByUserIssueFieldHistoryMetaData
    {
        public string UserId { get; set; }
    }
}

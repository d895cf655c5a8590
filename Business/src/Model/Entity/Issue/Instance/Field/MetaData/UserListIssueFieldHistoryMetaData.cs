/*
 * User list field metadata stores one user id as a plain string next to the inherited
 * DataInputInfo.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class UserListIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData, IUserListIssueFieldHistoryMetaData
    {
        public string UserId { get; set; }
    }
}

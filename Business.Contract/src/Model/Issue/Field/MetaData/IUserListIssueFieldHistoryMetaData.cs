/*
 * History metadata holding the user id chosen in a user list field.
 */
namespace Business.Contract.Model.Issue.Field.MetaData
{
    public interface IUserListIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        string UserId { get; }
    }
}

using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueAssignee"/>.
    /// </summary>
    public class RealmIssueAssigneeRemover : RealmObjectRemover<RealmIssueAssignee>
    {
    }
}

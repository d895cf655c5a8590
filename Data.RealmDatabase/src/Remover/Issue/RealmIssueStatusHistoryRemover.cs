using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueStatusHistory"/>.
    /// </summary>
    public class RealmIssueStatusHistoryRemover : RealmObjectRemover<RealmIssueStatusHistory>
    {
    }
}

using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueProfileTag"/>.
    /// </summary>
    public class RealmIssueProfileTagRemover : RealmObjectRemover<RealmIssueProfileTag>
    {
    }
}

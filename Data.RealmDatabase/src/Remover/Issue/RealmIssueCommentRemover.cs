using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueComment"/>.
    /// </summary>
    public class RealmIssueCommentRemover : RealmObjectRemover<RealmIssueComment>
    {
    }
}

using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueController"/>.
    /// </summary>
    public class RealmIssueControllerRemover : RealmObjectRemover<RealmIssueController>
    {
    }
}

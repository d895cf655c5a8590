using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueSubscriber"/>.
    /// </summary>
    public class RealmIssueSubscriberRemover : RealmObjectRemover<RealmIssueSubscriber>
    {
    }
}

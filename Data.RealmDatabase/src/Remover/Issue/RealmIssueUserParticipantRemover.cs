using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueUserParticipant"/>.
    /// </summary>
    public class RealmIssueUserParticipantRemover : RealmObjectRemover<RealmIssueUserParticipant>
    {
    }
}

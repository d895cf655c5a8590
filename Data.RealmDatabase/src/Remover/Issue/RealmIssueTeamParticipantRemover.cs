using Data.RealmDatabase.Model.Issue;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueTeamParticipant"/>.
    /// </summary>
    public class RealmIssueTeamParticipantRemover : RealmObjectRemover<RealmIssueTeamParticipant>
    {
    }
}

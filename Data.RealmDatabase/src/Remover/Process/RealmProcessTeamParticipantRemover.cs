using Data.RealmDatabase.Model.Process;

namespace Data.RealmDatabase.Remover.Process
{
    /// <summary>
    /// Removes a <see cref="RealmProcessTeamParticipant"/>.
    /// </summary>
    public class RealmProcessTeamParticipantRemover : RealmObjectRemover<RealmProcessTeamParticipant>
    {
    }
}

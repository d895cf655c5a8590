using Data.RealmDatabase.Model.Process;

namespace Data.RealmDatabase.Remover.Process
{
    /// <summary>
    /// Removes a <see cref="RealmProcessUserParticipant"/>.
    /// </summary>
    public class RealmProcessUserParticipantRemover : RealmObjectRemover<RealmProcessUserParticipant>
    {
    }
}

using Data.RealmDatabase.Model.Form;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormTeamParticipant"/>.
    /// </summary>
    public class RealmFormTeamParticipantRemover : RealmObjectRemover<RealmFormTeamParticipant>
    {
    }
}

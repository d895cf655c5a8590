using Data.RealmDatabase.Model.Form;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormUserParticipant"/>.
    /// </summary>
    public class RealmFormUserParticipantRemover : RealmObjectRemover<RealmFormUserParticipant>
    {
    }
}

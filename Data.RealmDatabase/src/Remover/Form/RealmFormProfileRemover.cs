using Data.RealmDatabase.Model.Form;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormProfile"/>.
    /// </summary>
    public class RealmFormProfileRemover : RealmObjectRemover<RealmFormProfile>
    {
    }
}

using Data.RealmDatabase.Model.Form;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmInaccessibleFormPercentageComplete"/>.
    /// </summary>
    public class RealmInaccessibleFormPercentageCompleteRemover : RealmObjectRemover<RealmInaccessibleFormPercentageComplete>
    {
    }
}

using Data.RealmDatabase.Model.Form;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormSubscriber"/>.
    /// </summary>
    public class RealmFormSubscriberRemover : RealmObjectRemover<RealmFormSubscriber>
    {
    }
}

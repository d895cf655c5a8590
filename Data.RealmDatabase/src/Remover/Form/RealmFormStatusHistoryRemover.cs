using Data.RealmDatabase.Model.Form.FormStatus;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormStatusHistory"/>.
    /// </summary>
    public class RealmFormStatusHistoryRemover : RealmObjectRemover<RealmFormStatusHistory>
    {
    }
}

using Data.RealmDatabase.Model.Form;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormAssignee"/>.
    /// </summary>
    public class RealmFormAssigneeRemover : RealmObjectRemover<RealmFormAssignee>
    {
    }
}

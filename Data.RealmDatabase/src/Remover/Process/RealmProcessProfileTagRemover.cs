using Data.RealmDatabase.Model.Process;

namespace Data.RealmDatabase.Remover.Process
{
    /// <summary>
    /// Removes a <see cref="RealmProcessProfileTag"/>.
    /// </summary>
    public class RealmProcessProfileTagRemover : RealmObjectRemover<RealmProcessProfileTag>
    {
    }
}

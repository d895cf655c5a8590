using Data.RealmDatabase.Model.Process;

namespace Data.RealmDatabase.Remover.Process
{
    /// <summary>
    /// Removes a <see cref="RealmProcessController"/>.
    /// </summary>
    public class RealmProcessControllerRemover : RealmObjectRemover<RealmProcessController>
    {
    }
}

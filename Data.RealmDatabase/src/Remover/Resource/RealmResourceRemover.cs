using Data.RealmDatabase.Model.Resource;

namespace Data.RealmDatabase.Remover.Resource
{
    /// <summary>
    /// Removes a <see cref="RealmResource"/>.
    /// </summary>
    public class RealmResourceRemover : RealmObjectRemover<RealmResource>
    {
    }
}

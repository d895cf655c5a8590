using Data.RealmDatabase.Model.Location;

namespace Data.RealmDatabase.Remover.Location
{
    /// <summary>
    /// Removes a <see cref="RealmLocationTag"/>.
    /// </summary>
    public class RealmLocationTagRemover : RealmObjectRemover<RealmLocationTag>
    {
    }
}

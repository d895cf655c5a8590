using Data.RealmDatabase.Model.DrillDown;

namespace Data.RealmDatabase.Remover.DrillDown
{
    /// <summary>
    /// Removes a <see cref="RealmDrillDown"/>.
    /// </summary>
    public class RealmDrillDownRemover : RealmObjectRemover<RealmDrillDown>
    {
    }
}

using Data.RealmDatabase.Model.Drawing;

namespace Data.RealmDatabase.Remover.Drawing
{
    /// <summary>
    /// Removes a <see cref="RealmDrawingSet"/>.
    /// </summary>
    public class RealmDrawingSetRemover : RealmObjectRemover<RealmDrawingSet>
    {
    }
}

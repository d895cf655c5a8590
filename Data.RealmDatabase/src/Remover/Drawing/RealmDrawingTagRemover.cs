using Data.RealmDatabase.Model.Drawing;

namespace Data.RealmDatabase.Remover.Drawing
{
    /// <summary>
    /// Removes a <see cref="RealmDrawingTag"/>.
    /// </summary>
    public class RealmDrawingTagRemover : RealmObjectRemover<RealmDrawingTag>
    {
    }
}

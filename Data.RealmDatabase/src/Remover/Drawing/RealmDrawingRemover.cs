/*
 * Extends the generic remover so that removing a drawing also handles its tags, its drill-downs
 * and its image. Tag and drill-down records whose Drawing link is this drawing go through the
 * inherited filter-based RemoveOwned with their own removers. The image goes straight to the
 * resource remover. Every call passes on the same realm and removal type, so one removal keeps one
 * mode throughout.
 */
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Data.RealmDatabase.Remover.Drawing
{
    /// <summary>
    /// Removes a <see cref="RealmDrawing"/> with what it owns.
    /// </summary>
    public class RealmDrawingRemover : RealmObjectRemover<RealmDrawing>
    {
        private readonly IRealmObjectRemover<RealmDrawingTag> _drawingTagRemover;
        private readonly IRealmObjectRemover<RealmDrillDown> _drillDownRemover;
        private readonly IRealmObjectRemover<RealmResource> _resourceRemover;

        public RealmDrawingRemover(IRealmObjectRemover<RealmDrawingTag> drawingTagRemover, IRealmObjectRemover<RealmDrillDown> drillDownRemover, IRealmObjectRemover<RealmResource> resourceRemover)
        {
            _drawingTagRemover = drawingTagRemover;
            _drillDownRemover = drillDownRemover;
            _resourceRemover = resourceRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmDrawing record, RemovalType removalType)
        {
            RemoveOwned(realm, _drawingTagRemover, t => t.Drawing == record, removalType);
            RemoveOwned(realm, _drillDownRemover, d => d.Drawing == record, removalType);
            // A drawing may have no image; the null check keeps a null from reaching the resource
            // remover.
            if (record.DrawingImage != null)
            {
                _resourceRemover.Remove(realm, record.DrawingImage, removalType);
            }
        }
    }
}

/*
 * Adds a drill-down to a context that also carries a drawing and plan-viewer item.
 */
using Business.Contract.Model.DrillDown;

namespace Presentation.Contract.Context
{
    public interface IDrillDownContext : IDrawingContext, IPlanViewerItemContext
    {
        IDrillDown DrillDown { get; }
    }
}

/*
 * Wraps a drawing drill-down aggregate in a new DrillDownContext that carries the aggregate's
 * Drawing and DrillDown, exposed as IDrillDownContext.
 */
namespace Presentation.Extension.Entity.Drawing
{
    using Business.Contract.Service.Drawing;

    using Presentation.Contract.Context;
    using Presentation.Implementation.Context;

    public static class DrawingDrillDownAggregateExtensions
    {
        public static IDrillDownContext ToDrillDownContext(this IDrawingDrillDownAggregate aggregate)
        {
            return new DrillDownContext() { Drawing = aggregate.Drawing, DrillDown = aggregate.DrillDown };
        }
    }
}

/*
 * Wraps a drawing-location aggregate in a new LocationContext that carries its Drawing and
 * Location, exposed as ILocationContext.
 */
namespace Presentation.Extension.Entity.Drawing
{
    using Business.Contract.Service.Drawing;

    using Presentation.Contract.Context;
    using Presentation.Implementation.Context;

    public static class DrawingLocationAggregateExtensions
    {
        public static ILocationContext ToLocationContext(this IDrawingLocationAggregate aggregate)
        {
            return new LocationContext() { Drawing = aggregate.Drawing, Location = aggregate.Location };
        }

    }
}

/*
 * Exposes a location alongside its drawing and plan-viewer item context.
 */
using Business.Contract.Model.Location;

namespace Presentation.Contract.Context
{
    public interface ILocationContext : IDrawingContext, IPlanViewerItemContext
    {
        ILocation Location { get; }
    }
}

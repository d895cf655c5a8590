/*
 * Combines a process with item, location, drawing and plan-viewer item contexts.
 */
using Business.Contract.Model.Process;

namespace Presentation.Contract.Context
{
    public interface IProcessContext : IItemContext, ILocationContext, IDrawingContext, IPlanViewerItemContext
    {
        IProcess Process { get; }
    }
}

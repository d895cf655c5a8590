/*
 * Extends the process context with the latest virtual status; the other listed bases already come
 * through IProcessContext.
 */
using Business.Contract.Model.Process;

namespace Presentation.Contract.Context
{
    public interface IProcessWithStatusContext : IProcessContext, IItemContext, ILocationContext, IDrawingContext, IPlanViewerItemContext
    {
        IProcessVirtualStatus LatestVirtualStatus { get; }
    }
}

/*
 * Combines an issue with item, location, drawing and plan-viewer item contexts.
 */
using Business.Contract.Model.Issue;

namespace Presentation.Contract.Context
{
    public interface IIssueContext : IItemContext, ILocationContext, IDrawingContext, IPlanViewerItemContext
    {
        IIssue Issue { get; }
    }
}

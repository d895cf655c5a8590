/*
 * Extends the issue context with the latest status; the other listed bases already come through
 * IIssueContext.
 */
using Business.Contract.Model.Issue.Status;

namespace Presentation.Contract.Context
{
    public interface IIssueWithStatusContext : IIssueContext, IItemContext, ILocationContext, IDrawingContext, IPlanViewerItemContext
    {
        IIssueStatus LatestStatus { get; }
    }
}

/*
 * Turns a drawing-issue aggregate into presentation contexts, copying its Drawing, Location and
 * Issue. Each call builds a new context object.
 */
namespace Presentation.Extension.Entity.Drawing
{
    using Business.Contract.Service.Drawing;

    using Presentation.Contract.Context;
    using Presentation.Implementation.Context;

    public static class DrawingIssueAggregateExtensions
    {
        public static IIssueContext ToIssueContext(this IDrawingIssueAggregate aggregate)
        {
            return new IssueContext() { Drawing = aggregate.Drawing, Location = aggregate.Location, Issue = aggregate.Issue };
        }
        
        /// <summary>
        /// Same as ToIssueContext, plus LatestStatus, which is taken from the aggregate's
        /// LatestIssueStatus, for consumers that also need the issue's latest status.
        /// </summary>
        public static IIssueWithStatusContext ToIssueWithStatusContext(this IDrawingIssueAggregate aggregate)
        {
            return new IssueWithStatusContext()
            {
                Drawing = aggregate.Drawing,
                Location = aggregate.Location,
                Issue = aggregate.Issue,
                LatestStatus = aggregate.LatestIssueStatus
            };
        }
    }
}

/*
 * Chooses the drawing coordinates at which an issue from an issue context is plotted.
 */
namespace Presentation.Extension.Context
{

    using Common.Drawing;

    using Presentation.Contract.Context;

    public static class IIssueContextExtensions
    {
        public static PointD GetItemPlottableCoordinates(this IIssueContext issueContext)
        {
            // A null context gives default(PointD). If the issue's display template has
            // CustomPositioning set, the issue's own coordinates are used. Otherwise the
            // location's coordinates are used, falling back to the issue's when Location is null.
            return issueContext == null
                       ? default
                       : issueContext.Issue.IssueTemplate.IssueDisplayTemplate.CustomPositioning
                             ? issueContext.Issue.Coordinates
                             : issueContext.Location?.Coordinates ?? issueContext.Issue.Coordinates;
        }
    }
}

using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Issue;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Provides issue information.
    /// </summary>
    public interface IIssueAggregate : IAggregate<IIssue>
    {
        /// <summary>
        ///     Issue.
        /// </summary>
        IIssue Issue { get; }

        /// <summary>
        ///     Location.
        /// </summary>
        ILocation Location { get; }

        /// <summary>
        ///     Drawing.
        /// </summary>
        IDrawing Drawing { get; }
    }
}

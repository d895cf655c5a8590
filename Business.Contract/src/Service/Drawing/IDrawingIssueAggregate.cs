using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;

namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Contains drawing issue information.
    /// </summary>
    public interface IDrawingIssueAggregate : IDrawingLocationAggregate
    {
        /// <summary>
        ///     Issue.
        /// </summary>
        IIssue Issue { get; }

        /// <summary>
        ///     Latest issue status.
        /// </summary>
        IIssueStatus LatestIssueStatus { get; }
    }
}

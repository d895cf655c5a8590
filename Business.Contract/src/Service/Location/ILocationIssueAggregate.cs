using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;

namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Contains location issue information.
    /// </summary>
    public interface ILocationIssueAggregate : ILocationAggregate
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

using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Contains issue template information.
    /// </summary>
    public interface IIssueTemplateInfoAggregate : IAggregate<IIssueTemplate>
    {
        /// <summary>
        ///     Issue template.
        /// </summary>
        IIssueTemplate IssueTemplate { get; }

        /// <summary>
        ///     Issue statuses.
        /// </summary>
        IEnumerable<IIssueStatus> IssueStatuses { get; }
    }
}

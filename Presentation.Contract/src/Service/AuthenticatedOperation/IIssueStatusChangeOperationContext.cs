using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using System.ComponentModel;

namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// Operation context of changing issue status.
    /// </summary>
    public interface IIssueStatusChangeOperationContext : IOperationContext, INotifyPropertyChanged
    {
        /// <summary>
        /// Issue
        /// </summary>
        IIssue Issue { get; }

        /// <summary>
        /// Current issue status value
        /// </summary>
        IIssueStatus CurrentIssueStatus { get; }

        /// <summary>
        /// New issue status value
        /// </summary>
        IIssueStatus NewIssueStatus { get; }
    }
}

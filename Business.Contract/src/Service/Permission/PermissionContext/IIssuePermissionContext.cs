/*
 * Permission context for an issue. It adds the issue and the latest entry of its status history to
 * the base project and user.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;

namespace Business.Contract.Service.Permission.PermissionContext
{
    public interface IIssuePermissionContext : IPermissionContext
    {
        IIssue Issue { get; }
        IIssueStatusHistory IssueLatestIssueStatusHistory { get; }
    }
}

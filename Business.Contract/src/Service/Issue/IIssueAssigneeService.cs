using Business.Contract.Model.Issue;
using Business.Contract.Service.Assignee;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    /// Reads, follows and sets the assignee of a issue.
    /// </summary>
    public interface IIssueAssigneeService : IAssigneeService<IIssue, IIssueAssignee>
    {
    }
}

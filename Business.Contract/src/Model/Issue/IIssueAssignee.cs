using Business.Contract.Model.Assignee;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// The team and users a issue is assigned to.
    /// </summary>
    public interface IIssueAssignee : IAssignee
    {
    }
}

using Business.Contract.Model.Issue;

namespace Business.Contract.Model.Permission.Issue
{
    /// <summary>
    /// A permission rule on issues.
    /// </summary>
    public interface IIssuePermissionRule : IPermissionRule<IIssue, IssuePermissionAction>
    {
    }
}

/*
 * Binds the generic permission rule to issues and IssuePermissionAction, passing only the id to
 * the base.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Model.Permission.Issue;

namespace Business.Model.Entity.Permission.Issue
{
  internal class IssuePermissionRule:AbstractPermissionRule<IIssue,IssuePermissionAction>,IIssuePermissionRule
  {
    public IssuePermissionRule(string id) : base(id)
    {
    }
  }
}

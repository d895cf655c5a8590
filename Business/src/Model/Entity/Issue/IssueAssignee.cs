/*
 * Adds an UpdateFrom typed on IIssueAssignee on top of the shared Assignee entity. All copying is
 * delegated to the base class, so this type adds no fields of its own.
 */
using Business.Contract.Model.Issue;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Issue
{
  internal class IssueAssignee:Assignee.Assignee,IIssueAssignee, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueAssignee>
  {
    public IssueAssignee(string id) : base(id) { }

    public new void UpdateFrom(IIssueAssignee entity)
    {
      base.UpdateFrom(entity);
    }

    string IEntity.Id => base.Id;
  }
}

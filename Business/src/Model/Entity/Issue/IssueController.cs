/*
 * Adapts the general controller entity to the issue contracts so it can be synchronized as an
 * IIssueController; it adds no fields of its own.
 */
using Business.Contract.Model.Issue;
using Business.Model.Entity.Controller;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Issue
{
  /// <summary>
  /// Issue-specific controller; synchronization is delegated to the base controller.
  /// </summary>
  internal class IssueController:Controller.Controller,IIssueController, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueController>
  {
    public IssueController(string id) : base(id) { }

    public new void UpdateFrom(IIssueController entity)
    {
      base.UpdateFrom(entity);
    }

    /// <summary>
    /// Explicit IEntity member returning the base entity's Id.
    /// </summary>
    string IEntity.Id => base.Id;
  }
}

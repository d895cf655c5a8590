/*
 * Adapts the general subscriber entity to the issue contracts so it can be synchronized as an
 * IIssueSubscriber; it adds no fields of its own.
 */
using Business.Contract.Model.Issue;
using Business.Model.Entity.Subscriber;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Issue
{
  /// <summary>
  /// Issue-specific subscriber; synchronization is delegated to the base subscriber.
  /// </summary>
  internal class IssueSubscriber:Subscriber.Subscriber,IIssueSubscriber, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueSubscriber>
  {
    public IssueSubscriber(string id) : base(id) { }

    public new void UpdateFrom(IIssueSubscriber entity)
    {
      base.UpdateFrom(entity);
    }

    /// <summary>
    /// Explicit IEntity member returning the base entity's Id.
    /// </summary>
    string IEntity.Id => base.Id;
  }
}

/*
 * Bridges update callbacks into an entity synchronizer. EntityUpdated logs the entity and passes
 * it to an ObservableEntityUpdatedListener. That listener's UpdatedEntities stream, with nulls
 * removed and each entity wrapped with its Id, feeds an ObservableEntitySynchronizer running on
 * the given scheduler. KeepSynchronized hands entities to that inner synchronizer, so they receive
 * the updates that flow through this path.
 */
using Common.Contract.Logger;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Listener;
using EntitySynchronizer.Synchronizer;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Business.Model
{
	internal class EntityUpdatedListenerSynchronizer<T> : IEntitySynchronizer<T>, IEntityUpdatedListener<T>
		where T : class, IEntity
	{
		private readonly ObservableEntityUpdatedListener<T> _observableEntityListener;

		private readonly ObservableEntitySynchronizer<T> _innerOservableSynchronizer;

		private readonly ILogger _logger;
		private readonly IScheduler _scheduler;

		public EntityUpdatedListenerSynchronizer(ILogger logger, IScheduler scheduler)
		{
			_logger = logger;
			_scheduler = scheduler;
			_observableEntityListener = new ObservableEntityUpdatedListener<T>();
			// The Lazy only returns the entity already captured, so reading its value does no
			// loading. The Id is taken from the same entity.
			_innerOservableSynchronizer = new ObservableEntitySynchronizer<T>(_observableEntityListener.UpdatedEntities
																			   .Where(e => e != null)
																			   .Select(e => new EntityWrapper<T>(e.Id, new Lazy<T>(() => e))), scheduler);
		}

		public IDisposable KeepSynchronized(ISynchronizableEntity<T> synchronizableEntity)
		{
			// The returned IDisposable comes from the inner synchronizer; disposing it is how a
			// caller ends the synchronization.
			return _innerOservableSynchronizer.KeepSynchronized(synchronizableEntity);
		}

		public void EntityUpdated(T entity)
		{
			_logger.Trace($"Entity [{typeof(T).Name}, id: {entity.Id}] -> updated");
			_observableEntityListener.EntityUpdated(entity);
		}
	}
}

/*
 * Turns created and deleted callbacks for entities of type T into one observable stream, where
 * each item pairs the entity with DependencyAction.Added or Removed. Both callbacks push into the
 * same Subject, so subscribers get events in the order the callbacks happen, and only the events
 * raised after they subscribe.
 */
using Common.Contract.Logger;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using System;
using System.Reactive.Subjects;

namespace Business.Model
{
	internal class EntityCreatedDeletedListener<T> :
		IEntityCreatedListener<T>, IEntityDeletedListener<T>
		where T : class, IEntity
	{
		/// <summary>
		/// Immutable pairing of an action with the entity it applies to; it is the item type pushed
		/// to subscribers.
		/// </summary>
		class EntityDependency<D> : IEntityChild<D> where D : IEntity
		{
			public EntityDependency(DependencyAction action, D entity)
			{
				Action = action;
				Entity = entity;
			}

			public DependencyAction Action { get; }
			public D Entity { get; }
		}

		private readonly ILogger _logger;
		private readonly Subject<IEntityChild<T>> _entityObservable;

		public EntityCreatedDeletedListener(ILogger logger)
		{
			logger.AssertNotNull(nameof(logger));
			_logger = logger;
			_entityObservable = new Subject<IEntityChild<T>>();
		}

		public void EntityCreated(T entity)
		{
			_logger.Trace($"Entity [{typeof(T)}, id:{entity.Id}] has been created");
			// OnNext runs subscribers synchronously on the caller's thread before EntityCreated
			// returns.
			_entityObservable.OnNext(new EntityDependency<T>(DependencyAction.Added, entity));
		}

		public void EntityDeleted(T entity)
		{
			_logger.Trace($"Entity [{typeof(T)}, id:{entity.Id}] has been deleted");
			_entityObservable.OnNext(new EntityDependency<T>(DependencyAction.Removed, entity));
		}

		/// <summary>
		/// Exposed as IObservable, so callers can subscribe but cannot push items themselves.
		/// </summary>
		public IObservable<IEntityChild<T>> EntityObservable => _entityObservable;
	}
}

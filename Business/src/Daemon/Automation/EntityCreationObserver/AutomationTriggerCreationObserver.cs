/*
 * Relays each entity reported through EntityCreated to subscribers of CreatedEntityObservable, so
 * one object serves as both the created-entity listener and the observable source for automation
 * triggers.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model;
using EntitySynchronizer.Contract.Listener;

namespace Business.Daemon.Automation.EntityCreationObserver
{
    internal class
        AutomationTriggerCreationObserver<TEntity> : IEntityCreationObserver<TEntity>,
                                                       IEntityCreatedListener<TEntity>
        where TEntity : IEntity
    {
        private readonly Subject<TEntity> _entityCreatedSubject;

        public AutomationTriggerCreationObserver(
            IScheduler scheduler = null)
        {
            _entityCreatedSubject = new Subject<TEntity>();
            // With a scheduler, subscribers are notified on it; without one, they run
            // synchronously on the thread that calls EntityCreated.
            CreatedEntityObservable = scheduler != null
                                          ? _entityCreatedSubject.ObserveOn(scheduler)
                                          : _entityCreatedSubject.AsObservable();
        }

        public IObservable<TEntity> CreatedEntityObservable { get; }

        public void EntityCreated(TEntity entity)
        {
            _entityCreatedSubject.OnNext(entity);
        }
    }
}

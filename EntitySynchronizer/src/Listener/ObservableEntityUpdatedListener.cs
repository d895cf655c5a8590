/*
 * Turns EntityUpdated calls into an Rx stream: each call pushes the entity to the current
 * subscribers of UpdatedEntities. Nothing is replayed, so a subscriber sees only updates made
 * after subscribing.
 */
using System;
using System.Reactive.Subjects;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;

namespace EntitySynchronizer.Listener
{
    public class ObservableEntityUpdatedListener<T> : IEntityUpdatedListener<T> where T : IEntity
    {
        private readonly Subject<T> _updatedEntitiesSubject;

        public ObservableEntityUpdatedListener()
        {
            _updatedEntitiesSubject = new Subject<T>();
        }
        public IObservable<T> UpdatedEntities => _updatedEntitiesSubject;
        public void EntityUpdated(T entity)
        {
            // Subscriber handlers run synchronously on the caller's thread.
            _updatedEntitiesSubject.OnNext(entity);
        }
    }
}

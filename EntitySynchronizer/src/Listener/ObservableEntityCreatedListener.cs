/*
 * Turns EntityCreated calls into an Rx stream: each call pushes the entity to the current
 * subscribers of CreatedEntities. The subject replays nothing, so a subscriber sees only entities
 * created after it subscribes.
 */
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using System;
using System.Reactive.Subjects;

namespace EntitySynchronizer.Listener
{
    public class ObservableEntityCreatedListener<T> : IEntityCreatedListener<T> where T : IEntity
    {
        private readonly Subject<T> _createdEntitiesSubject;

        public ObservableEntityCreatedListener()
        {
            _createdEntitiesSubject = new Subject<T>();
        }


        public IObservable<T> CreatedEntities 
        { 
            get => _createdEntitiesSubject; 
        }

        public void EntityCreated(T entity)
        {
            // Subscriber handlers run synchronously on the caller's thread before this returns.
            _createdEntitiesSubject.OnNext(entity);
        }
    }
}

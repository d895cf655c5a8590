/*
 * Turns EntityDeleted calls into an Rx stream: each call pushes the entity to the current
 * subscribers of DeletedEntities. The subject replays nothing, so a subscriber sees only deletions
 * made after it subscribes.
 */
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using System;
using System.Reactive.Subjects;

namespace EntitySynchronizer.Listener
{
    public class ObservableEntityDeletedListener<T> : IEntityDeletedListener<T> where T : IEntity
    {
        private readonly Subject<T> _deletedEntitiesSubject;

        public ObservableEntityDeletedListener()
        {
            _deletedEntitiesSubject = new Subject<T>();
        }
         
        public IObservable<T> DeletedEntities
        {
            get => _deletedEntitiesSubject;
        }

        public void EntityDeleted(T entity)
        {
            // Subscriber handlers run synchronously on the caller's thread before this returns.
            _deletedEntitiesSubject.OnNext(entity);
        }
    }
}

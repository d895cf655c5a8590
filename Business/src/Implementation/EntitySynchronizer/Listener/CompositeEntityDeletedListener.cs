/*
 * Fans a single entity-deleted notification out to a group of listeners, so several handlers can
 * stand behind one IEntityDeletedListener<T>.
 */
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using System.Collections.Generic;

namespace Business.Implementation.EntitySynchronizer.Listener
{
    internal class CompositeEntityDeletedListener<T> : IEntityDeletedListener<T> where T : IEntity
    {
        private readonly IEnumerable<IEntityDeletedListener<T>> _listeners;

        public CompositeEntityDeletedListener(IEnumerable<IEntityDeletedListener<T>> listeners)
        {
            listeners.AssertNotNull(nameof(listeners));
            _listeners = listeners;
        }

        public void EntityDeleted(T entity)
        {
            // The stored sequence is enumerated afresh on every call, in its own order; an
            // exception from one listener stops the listeners after it from running.
            foreach (var entityCreatedListener in _listeners)
                entityCreatedListener.EntityDeleted(entity);
        }
    }
}

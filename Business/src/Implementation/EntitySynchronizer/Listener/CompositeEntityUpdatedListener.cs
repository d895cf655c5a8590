/*
 * Fans a single entity-updated notification out to a group of listeners, so several handlers can
 * stand behind one IEntityUpdatedListener<T>.
 */
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using System.Collections.Generic;

namespace Business.Implementation.EntitySynchronizer.Listener
{
    internal class CompositeEntityUpdatedListener<T> : IEntityUpdatedListener<T> where T : IEntity
    {
        private readonly IEnumerable<IEntityUpdatedListener<T>> _listeners;

        public CompositeEntityUpdatedListener(IEnumerable<IEntityUpdatedListener<T>> listeners)
        {
            listeners.AssertNotNull(nameof(listeners));
            _listeners = listeners;
        }

        public void EntityUpdated(T entity)
        {
            // The stored sequence is enumerated afresh on every call, in its own order; an
            // exception from one listener stops the listeners after it from running.
            foreach (var entityUpdatedListener in _listeners)
                entityUpdatedListener.EntityUpdated(entity);
        }
    }
}

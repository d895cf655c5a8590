/*
 * Fans a single entity-created notification out to a group of listeners, so several handlers can
 * stand behind one IEntityCreatedListener<T>.
 */
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using System.Collections.Generic;

namespace Business.Implementation.EntitySynchronizer.Listener
{
    internal class CompositeEntityCreatedListener<T> : IEntityCreatedListener<T> where T : IEntity
    {
        private readonly IEnumerable<IEntityCreatedListener<T>> _listeners;

        public CompositeEntityCreatedListener(IEnumerable<IEntityCreatedListener<T>> listeners)
        {
            listeners.AssertNotNull(nameof(listeners));
            _listeners = listeners;
        }

        public void EntityCreated(T entity)
        {
            // The stored sequence is enumerated afresh on every call, in its own order; an
            // exception from one listener stops the listeners after it from running.
            foreach (var entityCreatedListener in _listeners)
                entityCreatedListener.EntityCreated(entity);
        }
    }
}

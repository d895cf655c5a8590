/*
 * Registers an entity with a synchronizer and stores the returned handle in the entity's
 * disposables, so disposing the entity also unregisters it.
 */
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Entity;
using System;

namespace EntitySynchronizer.Extensions
{
    public static class EntityExtensions
    {
        /// <summary>
        /// BaseEntity gives access to _disposables, and ISynchronizableEntity&lt;E&gt; is the type
        /// the synchronizer accepts.
        /// </summary>
        public static void SynchronizeThrough<I, E>(this I entity, IEntitySynchronizer<E> synchronizer)
            where I : BaseEntity, ISynchronizableEntity<E>
            where E : IEntity
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            if (synchronizer == null)
            {
                throw new ArgumentNullException(nameof(synchronizer));
            }
            entity._disposables.Add(synchronizer.KeepSynchronized(entity));
        }
    }
}

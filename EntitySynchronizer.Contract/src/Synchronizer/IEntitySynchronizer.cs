using EntitySynchronizer.Contract.Entity;
using System;

namespace EntitySynchronizer.Contract.Synchronizer
{
    /// <summary>
    /// Keeps registered entities up to date with the changes of entities that have their id.
    /// </summary>
    public interface IEntitySynchronizer<T> where T : IEntity
    {
        /// <summary>
        /// Registers the entity; disposing the returned handle unregisters it.
        /// </summary>
        IDisposable KeepSynchronized(ISynchronizableEntity<T> updatableEntity);
    }
}

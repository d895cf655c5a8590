using EntitySynchronizer.Contract.Entity;

namespace EntitySynchronizer.Contract.Listener
{
    /// <summary>
    /// Told each time an entity of type T has been updated.
    /// </summary>
    public interface IEntityUpdatedListener<T> where T : IEntity
    {
        void EntityUpdated(T entity);
    }
}

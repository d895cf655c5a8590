using EntitySynchronizer.Contract.Entity;

namespace EntitySynchronizer.Contract.Listener
{
    /// <summary>
    /// Told each time an entity of type T has been deleted.
    /// </summary>
    public interface IEntityDeletedListener<T> where T : IEntity
    {
        void EntityDeleted(T entity);
    }
}

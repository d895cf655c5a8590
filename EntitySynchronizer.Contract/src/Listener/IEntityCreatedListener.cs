using EntitySynchronizer.Contract.Entity;

namespace EntitySynchronizer.Contract.Listener
{
    /// <summary>
    /// Told each time an entity of type T has been created.
    /// </summary>
    public interface IEntityCreatedListener<T> where T : IEntity
    {
        void EntityCreated(T entity);
    }
}

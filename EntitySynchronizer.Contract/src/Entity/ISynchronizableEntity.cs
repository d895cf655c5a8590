namespace EntitySynchronizer.Contract.Entity
{
    /// <summary>
    /// An entity that copies into itself the state of a changed entity with the same id.
    /// </summary>
    public interface ISynchronizableEntity<T> : IEntity where T : IEntity
    {
        void UpdateFrom(T entity);
    }
}

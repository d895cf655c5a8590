namespace EntitySynchronizer.Contract.Entity
{
    /// <summary>
    /// An entity known by its id; the id tells which registrations and children it matches.
    /// </summary>
    public interface IEntity
    {
        string Id { get; }
    }
}

namespace EntitySynchronizer.Contract.Observer
{
    /// <summary>
    /// What happened to a child of an entity.
    /// </summary>
    public enum DependencyAction
    {
        Added,
        Removed
    }
}

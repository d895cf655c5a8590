namespace EntitySynchronizer.Contract.Observer
{
    /// <summary>
    /// A child entity together with what happened to it.
    /// </summary>
    public interface IEntityChild<T>
    {
        DependencyAction Action { get; }

        T Entity { get; }
    }
}

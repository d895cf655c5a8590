namespace Business.Contract.Service.ItemHistory
{
    /// <summary>
    /// A change of an item's state, whatever the kind of state.
    /// </summary>
    public interface IStateChange
    {
    }

    /// <summary>
    ///     Show a change in state of an item.
    /// </summary>
    /// <typeparam name="TState">State type.</typeparam>
    public interface IStateChange<out TState> : IStateChange
    {
        /// <summary>
        ///     Old state.
        /// </summary>
        TState OldState { get; }

        /// <summary>
        ///     New state.
        /// </summary>
        TState NewState { get; }
    }
}

namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Provides search results.
    /// </summary>
    public interface ILocationSearchWithItemsAggregate : ILocationSearchAggregate
    {
        /// <summary>
        ///     The number of matching issues.
        /// </summary>
        int MatchingIssueCount { get; }

        /// <summary>
        ///     The number of matching processes.
        /// </summary>
        int MatchingProcessCount { get; }
    }
}

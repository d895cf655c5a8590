namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Provides drawing search results.
    /// </summary>
    public interface IDrawingSearchWithItemsAggregate : IDrawingSearchAggregate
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

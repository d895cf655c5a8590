namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Contains location information.
    /// </summary>
    public interface ILocationInfoAggregate : ILocationAggregate
    {
        /// <summary>
        ///     Issue count.
        /// </summary>
        int IssueCount { get; }
    }
}

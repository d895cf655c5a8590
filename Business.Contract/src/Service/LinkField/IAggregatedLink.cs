using System.Collections.Generic;

namespace Business.Contract.Service.LinkField
{
    /// <summary>
    ///     Contains information about aggregated links.
    /// </summary>
    public interface IAggregatedLink
    {
        /// <summary>
        ///     Related issue ids.
        /// </summary>
        IReadOnlyList<string> IssueIds { get; }

        /// <summary>
        ///     Related process ids.
        /// </summary>
        IReadOnlyList<string> ProcessIds { get; }

        /// <summary>
        ///     Related document ids.
        /// </summary>
        IReadOnlyList<string> DocumentIds { get; }
    }
}

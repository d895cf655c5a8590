using System.Collections.Generic;

namespace Presentation.ViewModel.LinkField
{
    /// <summary>
    /// Can represent the metadata of histories for various edit controls (e.g. link control, defect control, etc.).
    /// </summary>
    public struct LinkFieldHistoryMetaData
    {
        /// <summary>
        /// A null list is replaced with an empty list, so consumers can read Count without null
        /// checks.
        /// </summary>
        public LinkFieldHistoryMetaData(IReadOnlyList<string>? issueIds, IReadOnlyList<string>? processIds, IReadOnlyList<string>? documentIds)
        {
            IssueIds = issueIds ?? new List<string>();
            ProcessIds = processIds ?? new List<string>();
            DocumentIds = documentIds ?? new List<string>();
        }

        public IReadOnlyList<string> IssueIds { get; }

        public IReadOnlyList<string> ProcessIds { get; }

        public IReadOnlyList<string> DocumentIds { get; }
    }
}

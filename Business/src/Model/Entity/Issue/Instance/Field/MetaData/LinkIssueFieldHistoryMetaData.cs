/*
 * Link field metadata listing linked issue, process and document ids plus the link change events.
 * Each list starts as its own empty List, so an unset list reads as empty instead of null.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class LinkIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData, ILinkIssueFieldHistoryMetaData
    {
        public IReadOnlyList<string> IssueIds { get; set; } = new List<string>();

        public IReadOnlyList<string> ProcessIds { get; set; } = new List<string>();

        public IReadOnlyList<string> DocumentIds { get; set; } = new List<string>();

        public IReadOnlyList<LinkEvent> Changes { get; set; } = new List<LinkEvent>();
    }
}

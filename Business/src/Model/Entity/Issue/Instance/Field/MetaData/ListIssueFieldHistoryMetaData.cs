/*
 * List field metadata: a preset id, the item strings, which start as an empty list, and an untyped
 * Value.
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class ListIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData, IListIssueFieldHistoryMetaData
    {
        public string PresetId { get; set; }

        public IReadOnlyList<string> Items { get; set; } = new List<string>();

        public object Value { get; set; }
    }
}

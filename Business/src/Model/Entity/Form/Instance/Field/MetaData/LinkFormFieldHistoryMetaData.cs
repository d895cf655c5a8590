/*
 * History metadata for a link field, holding linked issue, process and document ids plus a list of
 * LinkEvent changes. Every list starts as an empty List, so a new instance returns empty lists
 * rather than null until a caller assigns otherwise.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class LinkFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, ILinkFormFieldHistoryMetaData, 
        ILinkFieldHistoryMetaData
    {
        /// <inheritdoc />
        public IReadOnlyList<string> IssueIds { get; set; } = new List<string>();
        /// <inheritdoc />
        public IReadOnlyList<string> ProcessIds { get; set; } = new List<string>();
        /// <inheritdoc />
        public IReadOnlyList<string> DocumentIds { get; set; } = new List<string>();
        /// <inheritdoc />
        public IReadOnlyList<LinkEvent> Changes { get; set; } = new List<LinkEvent>();
    }
}

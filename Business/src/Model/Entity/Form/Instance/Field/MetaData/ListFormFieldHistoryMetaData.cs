/*
 * History metadata for a list field, holding a PresetId, the Items list, which starts empty rather
 * than null, and an untyped Value object whose runtime type callers must check.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class ListFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, IListFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public string PresetId { get; set; }
        /// <inheritdoc />
        public IReadOnlyList<string> Items { get; set; } = new List<string>();
        /// <inheritdoc />
        public object Value { get; set; }
    }
}

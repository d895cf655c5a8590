/*
 * List field history metadata: a preset id, an untyped Value, and an ordered read-only list of
 * Items strings.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface IListFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        String PresetId { get; }
        object Value { get; }
        IReadOnlyList<String> Items { get; }
    }
}

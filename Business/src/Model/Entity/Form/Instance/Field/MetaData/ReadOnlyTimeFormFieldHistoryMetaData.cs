/*
 * Computable history metadata for a read-only time field, holding the time in a nullable DateTime
 * exposed through ITimeFieldHistoryMetaData.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class ReadOnlyTimeFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, IReadOnlyTimeFormFieldHistoryMetaData, 
        ITimeFieldHistoryMetaData
    {
        /// <inheritdoc />
        public DateTime? Time { get; set; }
    }
}

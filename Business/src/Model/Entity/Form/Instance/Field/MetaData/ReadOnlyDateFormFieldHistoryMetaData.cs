/*
 * Computable history metadata for a read-only date field, with a nullable Date exposed through the
 * same IDateFieldHistoryMetaData as the editable date class.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class ReadOnlyDateFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, IReadOnlyDateFormFieldHistoryMetaData, 
        IDateFieldHistoryMetaData
    {
        /// <inheritdoc />
        public DateTime? Date { get; set; }
    }
}

/*
 * Computable history metadata for a date field, exposing a nullable Date through
 * IDateFieldHistoryMetaData, the interface the read-only date class also implements.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class DateFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, IDateFormFieldHistoryMetaData, 
        IDateFieldHistoryMetaData
    {
        /// <inheritdoc />
        public DateTime? Date { get; set; }
    }
}

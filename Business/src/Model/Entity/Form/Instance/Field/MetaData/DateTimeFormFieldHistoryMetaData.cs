/*
 * Computable history metadata for a date-time field, exposing a nullable DateTime through
 * IDateTimeFieldHistoryMetaData, which the created-date and read-only date-time classes also
 * implement.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class DateTimeFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, IDateTimeFormFieldHistoryMetaData, 
        IDateTimeFieldHistoryMetaData
    {
        /// <inheritdoc />
        public DateTime? DateTime { get; set; }
    }
}

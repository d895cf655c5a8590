/*
 * History metadata for a created-date field. It is not computable, yet it shares
 * IDateTimeFieldHistoryMetaData with the date-time classes, and its DateTime is null until set.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class CreatedDateFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, ICreatedDateFormFieldHistoryMetaData, 
        IDateTimeFieldHistoryMetaData
    {
        /// <inheritdoc />
        public DateTime? DateTime { get; set; }
    }
}

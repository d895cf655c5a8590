/*
 * Computable history metadata for a read-only date-time field, with a nullable DateTime exposed
 * through the IDateTimeFieldHistoryMetaData shared with the other date-time classes.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class ReadOnlyDateTimeFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, IReadOnlyDateTimeFormFieldHistoryMetaData, 
        IDateTimeFieldHistoryMetaData
    {
        /// <inheritdoc />
        public DateTime? DateTime { get; set; }
    }
}

/*
 * History metadata carrying a date-time for a date-time field, which may be null.
 */
using System;

namespace Business.Contract.Model.Common.Field.History.MetaData
{
    public interface IDateTimeFieldHistoryMetaData
    {
        Nullable<DateTime> DateTime { get; }
    }
}

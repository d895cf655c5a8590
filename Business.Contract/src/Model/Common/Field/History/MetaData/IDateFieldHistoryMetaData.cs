/*
 * History metadata carrying a date for a date field, which may be null.
 */
using System;

namespace Business.Contract.Model.Common.Field.History.MetaData
{
    public interface IDateFieldHistoryMetaData
    {
        global::System.Nullable<global::System.DateTime> Date { get; }
    }
}

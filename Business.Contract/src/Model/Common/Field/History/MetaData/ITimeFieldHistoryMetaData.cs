/*
 * History metadata carrying a time for a time field, held as a nullable DateTime.
 */
using System;

namespace Business.Contract.Model.Common.Field.History.MetaData
{
    public interface ITimeFieldHistoryMetaData
    {
        global::System.Nullable<global::System.DateTime> Time { get; }
    }
}

/*
 * Metadata for computed fields, holding a nullable computed flag (true, false or unset) and any
 * computation error text.
 */
using System;

namespace Business.Contract.Model.Common.Field.History.MetaData
{
    public interface IComputableFieldHistoryMetaData
    {
        IComputationInfo ComputationInfo { get; }
    }

    public interface IComputationInfo
    {
        Nullable<Boolean> IsComputed { get; }
        String ComputationError { get; }
    }
}

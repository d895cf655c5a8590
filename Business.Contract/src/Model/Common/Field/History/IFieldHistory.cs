/*
 * The smallest field-history shape: a field value held as its raw string form.
 */
using System;

namespace Business.Contract.Model.Common.Field.History
{
    public interface IFieldHistory
    {
        String RawValue { get; }
    }
}

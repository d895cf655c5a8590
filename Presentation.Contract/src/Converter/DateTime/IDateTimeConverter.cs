/*
 * Converts in both directions between offset-aware timestamps and DateTime values, producing local
 * time one way.
 */
using System;

namespace Presentation.Contract.Converter.DateTime
{
    public interface IDateTimeConverter
    {
        System.DateTime ToLocalDateTime(DateTimeOffset dateTimeOffset);
        DateTimeOffset ToDateTimeOffset(System.DateTime dateTime);
    }
}

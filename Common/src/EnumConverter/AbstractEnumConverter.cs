/*
 * Default enum conversion by name: FromString uses case-sensitive Enum.Parse, which throws for
 * unknown names, and ToString returns the member name.
 */
using Common.Contract.Converter;
using System;

namespace Common.EnumConverter
{
    public abstract class AbstractEnumConverter<TEnumType> : IEnumConverter<TEnumType>
        where TEnumType : struct
    {
        public virtual TEnumType FromString(string value)
        {
            return (TEnumType)Enum.Parse(typeof(TEnumType), value);
        }

        public virtual string ToString(TEnumType value)
        {
            return value.ToString();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using TalreRen.RDrive.Synchronization.Contract.Converter.EnumConverter;

namespace TalreRen.RDrive.Synchronization.Implementation.Converter.EnumConverter
{
    /// <summary>
    /// An implementation of <see cref="IEnumConverter{TEnum}"/> based on a dictionary.
    /// </summary>
    /// <typeparam name="TEnum">Type of the enum.</typeparam>
    internal abstract class DictionaryBasedEnumConverter<TEnum> : IEnumConverter<TEnum> where TEnum : Enum
    {
        /// <summary>
        /// Keys are stored lower-cased so string lookup ignores case, e.g. "Photo" and "PHOTO" give
        /// the same value.
        /// </summary>
        private readonly IDictionary<string, TEnum> _lowerCaseStringToEnumMapping;
        private readonly IDictionary<TEnum, string> _enumToStringMapping;
        private readonly TEnum _fallbackEnumValue;
        private readonly string _fallbackStringValue;

        /// <param name="mapping">The string to enum mapping.</param>
        /// <param name="fallbackEnumValue">The fallback value used when a string value can not be mapped.</param>
        /// <param name="fallbackStringValue">The fallback value used when an enum value can not be mapped.</param>
        protected DictionaryBasedEnumConverter(IDictionary<string, TEnum> mapping, TEnum fallbackEnumValue = default, string fallbackStringValue = null)
        {
            // Two keys differing only in case make ToDictionary throw at construction.
            _lowerCaseStringToEnumMapping = mapping.ToDictionary(kvp => kvp.Key.ToLowerInvariant(), kvp => kvp.Value);
            // Each enum value must appear once in the mapping; a value mapped from two strings
            // throws here.
            _enumToStringMapping = mapping.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
            _fallbackEnumValue = fallbackEnumValue;
            _fallbackStringValue = fallbackStringValue;
        }

        /// <inheritdoc />
        public TEnum FromString(string value)
        {
            // A null or unknown string never throws; it yields the fallback value, which defaults
            // to the enum's zero value.
            if (value != null && _lowerCaseStringToEnumMapping.TryGetValue(value.ToLowerInvariant(), out var enumValue))
            {
                return enumValue;
            }

            return _fallbackEnumValue;
        }

        /// <inheritdoc />
        public string ToString(TEnum value)
        {
            // ToString keeps the key's original casing from the mapping.
            if (_enumToStringMapping.TryGetValue(value, out var stringValue))
            {
                return stringValue;
            }

            // An unmapped enum value yields the fallback string, null unless one was given.
            return _fallbackStringValue;
        }
    }
}

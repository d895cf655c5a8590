using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using TalreRen.RDrive.Synchronization.Contract.Converter.EnumConverter;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Extension.Converter.EnumConverter
{
    /// <summary>
    /// Extensions for <see cref="IEnumConverter{TEnum}"/>.
    /// </summary>
    internal static class EnumConverterExtensions
    {
        /// <summary>
        /// Returns the JSON enum converter provided by the given <see cref="IEnumConverter{TEnum}"/>.
        /// </summary>
        /// <param name="converter">The ENUM converter.</param>
        public static JsonConverter<TEnum> ToJsonConverter<TEnum>(this IEnumConverter<TEnum> converter) where TEnum : Enum
        {
            // Adapts the string mapping to System.Text.Json so enum values are read and written as
            // strings.
            return new EnumConverterJsonConverter<TEnum>(converter);
        }

        /// <summary>
        /// Json converter using an <see cref="IEnumConverter{TEnum}"/>.
        /// </summary>
        /// <typeparam name="TEnum">The <see cref="Enum"/> to convert</typeparam>
        private class EnumConverterJsonConverter<TEnum> : JsonConverter<TEnum> where TEnum : Enum
        {
            private readonly IEnumConverter<TEnum> _enumConverter;

            /// <summary>
            /// Initializes a new instance of the <see cref="EnumConverterJsonConverter{TEnum}"/> class.
            /// </summary>
            /// <param name="enumConverter">The <see cref="Enum"/> converter.</param>
            public EnumConverterJsonConverter(IEnumConverter<TEnum> enumConverter)
            {
                enumConverter.AssertNotNull(nameof(enumConverter));
                _enumConverter = enumConverter;
            }

            /// <inheritdoc/>
            public override TEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // Expects a JSON string or null token; a number token makes GetString throw.
                string value = reader.GetString();
                // Null or unknown strings become the converter's fallback value instead of
                // failing.
                return _enumConverter.FromString(value);
            }

            /// <inheritdoc/>
            public override void Write(Utf8JsonWriter writer, TEnum value, JsonSerializerOptions options)
            {
                // If the converter returns null, a JSON null string value is written.
                writer.WriteStringValue(_enumConverter.ToString(value));
            }
        }
    }
}

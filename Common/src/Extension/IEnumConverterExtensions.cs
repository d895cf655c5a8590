using Common.Contract.Converter;

using Newtonsoft.Json;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="IEnumConverter{T}" /> extensions
    /// </summary>
    public static class IEnumConverterExtensions
    {
        #region Classes

        /// <summary>
        /// Adapts an IEnumConverter to Newtonsoft.Json so the enum is written and read as the
        /// converter's string form rather than a number.
        /// </summary>
        private class GenericEnumJsonConverterAdapter<T> : JsonConverter<T>
            where T : struct
        {
            #region Fields

            private readonly IEnumConverter<T> _converter;

            #endregion

            #region Constructors

            /// <summary>
            ///     Initializes a new instance of the <see cref="GenericEnumJsonConverterAdapter{T}" /> class.
            /// </summary>
            public GenericEnumJsonConverterAdapter(IEnumConverter<T> converter)
            {
                // Fails at construction rather than on the first read or write.
                converter.AssertNotNull(nameof(converter));

                _converter = converter;
            }

            #endregion

            #region Methods

            /// <summary>
            ///     Reads a string value from the <see cref="JsonReader" /> and converts it using <see cref="IEnumConverter{T}" />
            /// </summary>
            /// <param name="reader">The <see cref="JsonReader" /> to read from.</param>
            /// <param name="objectType">Type of the object.</param>
            /// <param name="existingValue">The existing value of object being read.</param>
            /// <param name="hasExistingValue">The existing value has a value.</param>
            /// <param name="serializer">The calling serializer.</param>
            /// <returns>The object value.</returns>
            public override T ReadJson(JsonReader reader, System.Type objectType, T existingValue, bool hasExistingValue,
                JsonSerializer serializer) => _converter.FromString(reader.Value as string);

            /// <summary>
            ///     Converts an enum type value and then writes the string representation to the <see cref="JsonWriter" />
            /// </summary>
            /// <param name="writer">The <see cref="JsonWriter" /> to write to.</param>
            /// <param name="value">The value.</param>
            /// <param name="serializer">The calling serializer.</param>
            public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer) =>
                writer.WriteValue(_converter.ToString(value));

            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Converts the <see cref="IEnumConverter{T}"/> type to a JsonConverter
        /// </summary>
        /// <typeparam name="T">Underlying type of the <see cref="IEnumConverter{T}"/></typeparam>
        /// <param name="converter">Converter instance</param>
        public static JsonConverter<T> ToJsonConverter<T>(this IEnumConverter<T> converter)
            where T : struct
            => new GenericEnumJsonConverterAdapter<T>(converter);

        #endregion
    }
}

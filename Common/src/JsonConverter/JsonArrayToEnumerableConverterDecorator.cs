/*
 * Wraps another Newtonsoft converter so that JSON arrays are read as a sequence of TValue, while
 * every other token and all writing go to the inner converter. Because it also accepts object as a
 * target type, it can take part where the declared type is object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Common.JsonConverter
{
    /// <summary>
    /// Converts an json array token in enumerable of objects
    /// </summary>
    public class JsonArrayToEnumerableConverterDecorator<TValue> : global::Newtonsoft.Json.JsonConverter
    {
        private readonly global::Newtonsoft.Json.JsonConverter _innerConverter;

        public JsonArrayToEnumerableConverterDecorator(global::Newtonsoft.Json.JsonConverter innerConverter)
        {
            _innerConverter = innerConverter;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object) || _innerConverter.CanConvert(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                // Only array tokens are handled here, so objects and scalars stay with the inner
                // converter.
                if (reader.TokenType == JsonToken.StartArray)
                {
                    // Values<TValue>() converts each array element to TValue.
                    return JArray.Load(reader).Values<TValue>();
                }
            }
            catch
            {

            }

            // This line is reached for tokens that are not arrays, and also when loading the array
            // throws, because the empty catch swallows that exception.
            return _innerConverter.ReadJson(reader, objectType, existingValue, serializer);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            _innerConverter.WriteJson(writer, value, serializer);
        }

        public override bool CanRead
        {
            get
            {
                // Reading is always offered, even if the inner converter cannot read, because this
                // class handles arrays itself.
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                // Writing is enabled only when the inner converter can write, since WriteJson just
                // forwards to it.
                return _innerConverter.CanWrite;
            }
        }
    }
}

/*
 * Deserializes a JSON object shaped as {"type": ..., "config": ...} into TValue. It passes the
 * type name and the raw config token to an IJsonTypeConfigFactory, which decides how to build the
 * value. Serializing is not supported.
 */
using Common.Contract.JsonConverter;
using Common.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Common.JsonConverter
{
    public class JsonTypeConfigJsonConverter<TValue> : global::Newtonsoft.Json.JsonConverter
    {
        private readonly IJsonTypeConfigFactory<TValue> _parameterFactory;

        public JsonTypeConfigJsonConverter(IJsonTypeConfigFactory<TValue> parameterFactory)
        {
            parameterFactory.AssertNotNull(nameof(parameterFactory));

            _parameterFactory = parameterFactory;
        }

        public override bool CanConvert(Type objectType)
            => typeof(TValue) == objectType;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The whole object is loaded so that both properties can be read whatever their order.
            var rootObject = JObject.Load(reader);

            return _parameterFactory.From(
                rootObject["type"].ToString(),
                rootObject["config"]);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanRead => true;

        /// <summary>
        /// Returning false keeps the serializer from calling WriteJson, which throws.
        /// </summary>
        public override bool CanWrite => false;
    }
}

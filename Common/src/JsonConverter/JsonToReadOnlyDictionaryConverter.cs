/*
 * Reads JSON objects into read-only string-keyed dictionaries. CustomCreationConverter fills the
 * Dictionary returned by Create, and ReadJson wraps it so callers cannot change it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Common.JsonConverter
{
    /// <summary>
    /// Convert json to read only dictionary.
    /// </summary>
    public class JsonToReadOnlyDictionaryConverter : CustomCreationConverter<IDictionary<string, object>>
    {
        public override IDictionary<string, object> Create(Type objectType)
        {
            return new Dictionary<string, object>();
        }

        public override bool CanConvert(Type objectType)
        {
            // Also claiming object lets untyped values, such as properties declared as object,
            // pass through this converter.
            return objectType == typeof(object) || base.CanConvert(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                return new ReadOnlyDictionary<string, object>(base.ReadJson(reader, objectType, existingValue, serializer) as IDictionary<string, object>);
            }

            // Arrays and scalars are left to the serializer's ordinary deserialization.
            return serializer.Deserialize(reader);
        }
    }
}

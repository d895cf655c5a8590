/*
 * Newtonsoft converter for nullable DataInputInfo that reads and writes through the nested mapper,
 * which carries the type and extra data under "dataInputType" and "extra". Reading deserializes
 * the mapper and then converts it. Writing emits JSON null for a null value and for the NewEmpty,
 * NewEmptyAndHistory and NewCopy types, so those types read back as null rather than as
 * themselves.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Business.Model.JsonConverter.Common.Field.History.MetaData
{
    internal class
        DataInputInfoJsonConverter : JsonConverter<DataInputInfo?>
    {
        public override DataInputInfo? ReadJson(JsonReader reader, Type objectType, DataInputInfo? existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null gives a null mapper, and the null-conditional call then returns null.
            return serializer.Deserialize<DataInputInfoJsonMapper>(reader)
                ?.ToAbstraction(serializer);
        }

        public override void WriteJson(JsonWriter writer, DataInputInfo? value, JsonSerializer serializer)
        {
            // E.g. a value of type NewCopy is written as null and read back as null. Only the
            // other types are written with their extra data.
            if (value == null || value.Value.DataInputType == DataInputType.NewEmpty ||
                value.Value.DataInputType == DataInputType.NewEmptyAndHistory ||
                value.Value.DataInputType == DataInputType.NewCopy)
            {
                serializer.Serialize(writer, null);
                return;
            }

            serializer.Serialize(writer, DataInputInfoJsonMapper.From(value.Value));
        }

        public class DataInputInfoJsonMapper
        {
            [JsonProperty("dataInputType")]
            public DataInputType DataInputType { get; set; }

            /// <summary>
            /// Typed as object, so Newtonsoft leaves JSON objects and arrays as JToken instances,
            /// which the Scan branch relies on, while plain values become CLR primitives.
            /// </summary>
            [JsonProperty("extra")]
            public object Extra { get; set; }

            public DataInputInfo? ToAbstraction(JsonSerializer jsonSerializer)
            {
                // Only Scan gets its extra data turned into ScanningInfo; every other type
                // keeps Extra as raw deserialized data.
                var value = DataInputType switch
                {
                    DataInputType.Scan => Extra is JToken token
                        ? new DataInputInfo(DataInputType.Scan, token.ToObject<ScanningInfo>(jsonSerializer))
                        : new DataInputInfo(DataInputType, Extra),
                    _ => new DataInputInfo(DataInputType, Extra)
                };

                return value;
            }

            public static DataInputInfoJsonMapper From(DataInputInfo info)
            {
                return new DataInputInfoJsonMapper
                {
                    DataInputType = info.DataInputType,
                    Extra = info.Extra
                };
            }
        }
    }
}

/*
 * Serializes a nullable ScanningInfo through a settable wrapper class that carries the JSON
 * property names, and on reading restores a typed extra payload for NFC scans. ReadJson
 * deserializes the wrapper and then calls Unwrap, while WriteJson builds a wrapper with From and
 * serializes it. The same serializer is handed to Unwrap, so the NFC extra is converted with the
 * serializer's own settings and converters.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Business.Model.JsonConverter.Common.Field.History.MetaData
{
    class ScanningInfoJsonConverter : Newtonsoft.Json.JsonConverter<ScanningInfo?>
    {
        /// <summary>
        /// Settable mirror of ScanningInfo whose properties Json.NET fills one by one. It is then
        /// turned into the real value by Unwrap.
        /// </summary>
        public class ScanningInfoWrapper
        {
            [JsonProperty("scanningType")]
            public ScanningType ScanningType { get; set; }
            [JsonProperty("contentHash")]
            public string ContentHash { get; set; }
            /// <summary>
            /// Typed as object, so after deserialization it holds a raw JToken for JSON objects or
            /// arrays, a primitive for scalars, or null.
            /// </summary>
            [JsonProperty("extra")]
            public object Extra { get; set; }

            /// <summary>
            /// Only NFC gets its Extra converted, to NFCScanningInfoExtra. For other scanning
            /// types, or when Extra is not a JToken (for example null or a primitive), Extra is
            /// passed through unchanged.
            /// </summary>
            public ScanningInfo Unwrap(Newtonsoft.Json.JsonSerializer jsonSerializer)
            {
                switch (ScanningType)
                {
                    case ScanningType.NFC:
                        if (Extra is JToken token) return new ScanningInfo(ScanningType, ContentHash, token.ToObject<NFCScanningInfoExtra>(jsonSerializer));
                        break;
                }
                return new ScanningInfo(ScanningType, ContentHash, Extra);
            }

            public static ScanningInfoWrapper From(ScanningInfo info)
            {
                return new ScanningInfoWrapper
                {
                    ScanningType = info.ScanningType,
                    ContentHash = info.ContentHash,
                    Extra = info.Extra
                };
            }
        }

        public override ScanningInfo? ReadJson(JsonReader reader, System.Type objectType, ScanningInfo? existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // A JSON null gives a null wrapper, and the null-conditional call then returns a null
            // ScanningInfo? without calling Unwrap.
            var wrappedValue = serializer.Deserialize<ScanningInfoWrapper>(reader);
            return wrappedValue?.Unwrap(serializer);
        }

        public override void WriteJson(JsonWriter writer, ScanningInfo? value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Requires a non-null value, because reading Value on an empty ScanningInfo? throws
            // InvalidOperationException.
            serializer.Serialize(writer, ScanningInfoWrapper.From(value.Value));
        }
    }
}

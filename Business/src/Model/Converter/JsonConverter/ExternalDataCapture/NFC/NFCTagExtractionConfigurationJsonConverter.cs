/*
 * Builds an INFCTagExtractionConfiguration from JSON, choosing the concrete shape from
 * discriminator fields. ReadJson buffers the object once and reads extractionType through a small
 * routing wrapper. For content extraction it then reads attributes.extractionMethod through a
 * second wrapper. Finally it deserializes the same buffered JSON into the wrapper for the matching
 * case, whose ToAbstraction builds the private NFCTagExtactionConfiguration. Input that matches no
 * case comes back with ExtractionType Unknown.
 */
using System;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.ExternalDataCapture.NFC;
using Business.Contract.Model.ExternalDataCapture.Output;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Business.Model.Converter.JsonConverter.ExternalDataCapture.NFC
{
    #region Custom Json serialize/deserialize
    internal class NFCTagExtractionConfigurationJsonConverter : Newtonsoft.Json.JsonConverter<INFCTagExtractionConfiguration>
    {
        public override INFCTagExtractionConfiguration ReadJson(JsonReader reader, Type objectType, INFCTagExtractionConfiguration existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The object is loaded into a JObject because a JsonReader can be read forward only
            // once, while this method deserializes the same JSON two or three times through fresh
            // token.CreateReader() calls.
            JObject token = JObject.Load(reader);

            // The first pass binds only extractionType, so the branch below can choose a wrapper
            // before any method-specific fields are read.
            RoutingConfigurationJsonWrapper tmpJsonObject = serializer.Deserialize<RoutingConfigurationJsonWrapper>(token.CreateReader());

            if (tmpJsonObject.ExtractionType == Contract.Model.ExternalDataCapture.NFC.NFCTagExtractionType.Property)
            {
                // Property extraction reads only "outputs" from the JSON; its attributes object is
                // built empty in ToAbstraction.
                return serializer.Deserialize<NFCTagPropertyExtactionConfigurationWrapper>(token.CreateReader()).ToAbstraction();
            }
            else if (tmpJsonObject.ExtractionType == Contract.Model.ExternalDataCapture.NFC.NFCTagExtractionType.Content)
            {
                // The null-conditional yields null when "attributes" is absent or null. In that
                // case none of the three comparisons below match, and the method falls through to
                // the Unknown result.
                NFCTagContentExtractionMethod? tmpExtractionMethod = serializer.Deserialize<RoutingContentConfigurationJsonWrapper>(token.CreateReader()).ContentAttributes?.ExtractionMethod;

                if (tmpExtractionMethod == NFCTagContentExtractionMethod.RecordIndex)
                {
                    return serializer.Deserialize<NFCTagRecordIndexContentExtactionConfigurationWrapper>(token.CreateReader()).ToAbstraction();
                }
                else if (tmpExtractionMethod == NFCTagContentExtractionMethod.RecordConcatenate)
                {
                    // Example: for JSON whose extractionType reads as Content, whose
                    // attributes.extractionMethod reads as RecordConcatenate and whose separator
                    // is ";", the third pass fills the separator with ";" along with the outputs.
                    return serializer.Deserialize<NFCTagRecordConcatenateContentExtactionConfigurationWrapper>(token.CreateReader()).ToAbstraction();
                }
                else if (tmpExtractionMethod == NFCTagContentExtractionMethod.MemoryDump)
                {
                    return serializer.Deserialize<NFCTagMemoryDumpContentExtactionConfigurationWrapper>(token.CreateReader()).ToAbstraction();
                }
            }

            // Return binding data with "Unknown" type if could not recognize
            return new NFCTagExtactionConfiguration()
            {
                ExtractionType = NFCTagExtractionType.Unknown
            };
        }

        /// <summary>
        /// CanWrite is not overridden and keeps the JsonConverter default, so Json.NET still routes
        /// writes of this type here, and they throw.
        /// </summary>
        public override void WriteJson(JsonWriter writer, INFCTagExtractionConfiguration value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Used only to pick a branch; the object is discarded after the ExtractionType comparison.
        /// </summary>
        private class RoutingConfigurationJsonWrapper
        {
            [JsonProperty("extractionType")]
            public NFCTagExtractionType ExtractionType { get; set; }
        }

        /// <summary>
        /// The second routing pass for content extraction reads the nested
        /// attributes.extractionMethod without binding any method-specific fields.
        /// </summary>
        private class RoutingContentConfigurationJsonWrapper
        {
            [JsonProperty("attributes")]
            public RoutingContentMappingAttributesJsonWrapper ContentAttributes { get; set; }
        }

        private class RoutingContentMappingAttributesJsonWrapper
        {
            [JsonProperty("extractionMethod")]
            public NFCTagContentExtractionMethod ExtractionMethod { get; set; }
        }

        /// <summary>
        /// Concrete result returned on every path of ReadJson; in the Unknown fallback, Attributes
        /// and Output stay null.
        /// </summary>
        private class NFCTagExtactionConfiguration : INFCTagExtractionConfiguration
        {
            public NFCTagExtractionType ExtractionType { get; set; }

            public INFCTagConfigurationAttributes Attributes { get; set; }

            public IOutput Output { get; set; }
        }

        /// <summary>
        /// The outputs property is typed as an interface here, as in the other wrappers, so the
        /// serializer passed to ReadJson must be able to build that interface from the "outputs"
        /// value.
        /// </summary>
        private class NFCTagPropertyExtactionConfigurationWrapper
        {
            [JsonProperty("outputs")]
            public IKeyBasedOutput KeyBasedOutput { get; set; }

            public INFCTagExtractionConfiguration ToAbstraction()
            {
                return new NFCTagExtactionConfiguration()
                {
                    ExtractionType = NFCTagExtractionType.Property,
                    Attributes = new NFCTagPropertyMappingAttributes(),
                    Output = KeyBasedOutput
                };
            }
        }

        private class NFCTagRecordIndexContentExtactionConfigurationWrapper
        {
            [JsonProperty("outputs")]
            public IIndexBasedOutput IndexBasedOutput { get; set; }

            /// <summary>
            /// Record-index content reads no attributes from the JSON; the method is set to
            /// RecordIndex here rather than copied from the input.
            /// </summary>
            public INFCTagExtractionConfiguration ToAbstraction()
            {
                return new NFCTagExtactionConfiguration()
                {
                    ExtractionType = NFCTagExtractionType.Content,
                    Attributes = new NFCTagContentMappingAttributes()
                    {
                        ContentExtractionMethod = NFCTagContentExtractionMethod.RecordIndex
                    },
                    Output = IndexBasedOutput
                };
            }
        }

        /// <summary>
        /// Unlike the record-index case, attributes are deserialized from the JSON, so the
        /// separator reaches the result.
        /// </summary>
        private class NFCTagRecordConcatenateContentExtactionConfigurationWrapper
        {
            [JsonProperty("outputs")]
            public IDirectOutput DirectOutput { get; set; }

            [JsonProperty("attributes")]
            public NFCTagRecordConcatenateMappingAttributes Attributes { get; set; }

            public INFCTagExtractionConfiguration ToAbstraction()
            {
                return new NFCTagExtactionConfiguration()
                {
                    ExtractionType = NFCTagExtractionType.Content,
                    Attributes = Attributes,
                    Output = DirectOutput
                };
            }
        }

        /// <summary>
        /// The attributes are deserialized so that serializationMethod reaches the result alongside
        /// the outputs.
        /// </summary>
        private class NFCTagMemoryDumpContentExtactionConfigurationWrapper
        {
            [JsonProperty("outputs")]
            public IDirectOutput DirectOutput { get; set; }

            [JsonProperty("attributes")]
            public NFCTagMemoryDumpMappingAttributes Attributes { get; set; }

            public INFCTagExtractionConfiguration ToAbstraction()
            {
                return new NFCTagExtactionConfiguration()
                {
                    ExtractionType = NFCTagExtractionType.Content,
                    Attributes = Attributes,
                    Output = DirectOutput
                };
            }
        }

        /// <summary>
        /// Empty marker type: property extraction carries no attribute values.
        /// </summary>
        private class NFCTagPropertyMappingAttributes : INFCTagConfigurationAttributes
        {

        }

        private class NFCTagContentMappingAttributes : INFCTagContentConfigurationAttributes
        {
            public NFCTagContentExtractionMethod ContentExtractionMethod { get; set; }
        }

        private class NFCTagRecordConcatenateMappingAttributes : INFCTagRecordConcatenateConfigurationAttributes
        {
            [JsonProperty("separator")]
            public string Separator { get; set; }

            /// <summary>
            /// This property is get-only and fixed, so the extractionMethod value in the JSON is
            /// not bound to it; the routing pass has already matched that value.
            /// </summary>
            public NFCTagContentExtractionMethod ContentExtractionMethod => NFCTagContentExtractionMethod.RecordConcatenate;
        }

        private class NFCTagMemoryDumpMappingAttributes : INFCTagMemoryDumpConfigurationAttributes
        {
            public NFCTagContentExtractionMethod ContentExtractionMethod => NFCTagContentExtractionMethod.MemoryDump;

            [JsonProperty("serializationMethod")]
            public MemoryDumpSerializationMethod SerializationMethod { get; set; }
        }
    }
    #endregion
}

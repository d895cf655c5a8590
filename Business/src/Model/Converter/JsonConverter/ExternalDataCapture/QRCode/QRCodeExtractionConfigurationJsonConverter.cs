/*
 * Reads a QR code extraction configuration from a buffered JObject in up to three passes:
 * extractionType, then attributes.extractionMethod, then the full shape for that method. The last
 * pass goes through a private wrapper whose ToAbstraction builds the result. Array content uses
 * attributes.separator with index-based outputs, while QueryString and JsonObject use key-based
 * outputs and carry only the method as attributes. Any path that does not reach one of those three
 * methods ends in a result with ExtractionType Unknown, which ExtractionConfigurationJsonConverter
 * treats as not being a QR code configuration.
 */
using System;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.ExternalDataCapture.Output;
using Business.Contract.Model.ExternalDataCapture.QRCode;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Business.Model.Converter.JsonConverter.ExternalDataCapture.QRCode
{
    internal class QRCodeExtractionConfigurationJsonConverter : JsonConverter<IQRCodeExtractionConfiguration>
    {
        public override IQRCodeExtractionConfiguration? ReadJson(
            JsonReader reader,
            Type objectType,
            IQRCodeExtractionConfiguration? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            var raw = JObject.Load(reader);
            // First pass reads only "extractionType"; anything other than Content skips straight
            // to the unknown result.
            var routingConfigurationJsonWrapper = serializer.Deserialize<RoutingConfigurationJsonWrapper>(raw.CreateReader());
            if (routingConfigurationJsonWrapper.ExtractionType == QRCodeExtractionType.Content)
            {
                // A missing "attributes" object makes temp null through the ?. chain; null matches
                // no case below and falls through to the Unknown result.
                var temp = serializer.Deserialize<RoutingContentConfigurationJsonWrapper>(raw.CreateReader())
                           .ContentAttributes
                          ?.ExtractionMethod;

                // An extractionMethod other than Array, QueryString or JsonObject also falls
                // through, so Content with an unhandled method is reported as Unknown too.
                switch (temp)
                {
                    case QRCodeContentExtractionMethod.Array:
                        // Each branch re-reads the whole object with a fresh reader, because the
                        // earlier passes bound only the routing fields.
                        return serializer.Deserialize<ArrayQRCodeExtractionConfigurationWrapper>(raw.CreateReader()).ToAbstraction();
                    case QRCodeContentExtractionMethod.QueryString:
                        return serializer.Deserialize<QueryStringQRCodeExtractionConfigurationWrapper>(raw.CreateReader()).ToAbstraction();
                    case QRCodeContentExtractionMethod.JsonObject:
                        return serializer.Deserialize<JsonObjectQRCodeExtractionConfigurationWrapper>(raw.CreateReader()).ToAbstraction();
                }
            }
            
            // Attributes and Output stay null in this result.
            return new QRCodeExtractionConfiguration
            {
                ExtractionType = QRCodeExtractionType.Unknown
            };

        }

        public override void WriteJson(JsonWriter writer, IQRCodeExtractionConfiguration? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private class RoutingConfigurationJsonWrapper
        {
            /// <summary>
            /// Binds only the field needed for the first routing decision.
            /// </summary>
            [JsonProperty("extractionType")]
            public QRCodeExtractionType ExtractionType { get; set; }
        }
        
        private class RoutingContentConfigurationJsonWrapper
        {
            [JsonProperty("attributes")]
            public RoutingContentConfigurationAttributesJsonWrapper? ContentAttributes { get; set; }
        }
        
        private class RoutingContentConfigurationAttributesJsonWrapper
        {
            [JsonProperty("extractionMethod")]
            public QRCodeContentExtractionMethod ExtractionMethod { get; set; }
        }

        /// <summary>
        /// The single concrete result type for every branch, including the Unknown one.
        /// </summary>
        private class QRCodeExtractionConfiguration : IQRCodeExtractionConfiguration
        {
            public QRCodeExtractionType ExtractionType { get; set; }
            public IQRCodeConfigurationAttributes? Attributes { get; set; }
            public IOutput? Output { get; set; }
        }

        private class ArrayQRCodeExtractionConfigurationWrapper
        {
            [JsonProperty("attributes")]
            public ArrayQRCodeMappingAttributes? ArrayQRCodeMappingAttributes { get; set; }
            
            /// <summary>
            /// The outputs property is typed as IIndexBasedOutput, the interface
            /// IndexBasedOutputJsonConverter reads, so array entries map to integer keys.
            /// </summary>
            [JsonProperty("outputs")]
            public IIndexBasedOutput? IndexBasedOutput { get; set; }

            /// <summary>
            /// ExtractionType is fixed to Content because this wrapper is only used after routing
            /// has matched Content and Array.
            /// </summary>
            public IQRCodeExtractionConfiguration ToAbstraction()
            {
                return new QRCodeExtractionConfiguration
                {
                    ExtractionType = QRCodeExtractionType.Content, 
                    Attributes = ArrayQRCodeMappingAttributes, 
                    Output = IndexBasedOutput
                };
            }
        }
        
        private class ArrayQRCodeMappingAttributes : IArrayQRCodeContentConfigurationAttributes
        {
            [JsonProperty("separator")]
            public string? Separator { get; set; }

            /// <summary>
            /// Always Array, whatever the JSON holds, since this is a computed property with no
            /// setter.
            /// </summary>
            public QRCodeContentExtractionMethod ContentExtractionMethod => QRCodeContentExtractionMethod.Array;
        }

        private class JsonObjectQRCodeExtractionConfigurationWrapper
        {
            /// <summary>
            /// Typed as IKeyBasedOutput, the interface KeyBasedOutputJsonConverter reads, as in the
            /// query string wrapper below.
            /// </summary>
            [JsonProperty("outputs")]
            public IKeyBasedOutput? KeyBasedOutput { get; set; }
            
            /// <summary>
            /// No attributes are read from JSON for this method; a new
            /// EmptyQRCodeContentConfigurationAttributes carries only JsonObject.
            /// </summary>
            public IQRCodeExtractionConfiguration ToAbstraction()
            {
                return new QRCodeExtractionConfiguration
                {
                    ExtractionType = QRCodeExtractionType.Content, 
                    Attributes = new EmptyQRCodeContentConfigurationAttributes{ContentExtractionMethod = QRCodeContentExtractionMethod.JsonObject}, 
                    Output = KeyBasedOutput
                };
            }
        }
        
        private class QueryStringQRCodeExtractionConfigurationWrapper
        {
            [JsonProperty("outputs")]
            public IKeyBasedOutput? KeyBasedOutput { get; set; }
            
            /// <summary>
            /// Same as the JSON object wrapper, except that the attributes carry QueryString.
            /// </summary>
            public IQRCodeExtractionConfiguration ToAbstraction()
            {
                return new QRCodeExtractionConfiguration
                {
                    ExtractionType = QRCodeExtractionType.Content, 
                    Attributes = new EmptyQRCodeContentConfigurationAttributes{ContentExtractionMethod = QRCodeContentExtractionMethod.QueryString}, 
                    Output = KeyBasedOutput
                };
            }
        }
        
        /// <summary>
        /// Attributes for methods that have no settings of their own; the wrapper that creates it
        /// sets the method.
        /// </summary>
        private class EmptyQRCodeContentConfigurationAttributes : IQRCodeContentConfigurationAttributes
        {
            public QRCodeContentExtractionMethod ContentExtractionMethod { get; set; }
        }
    }
}

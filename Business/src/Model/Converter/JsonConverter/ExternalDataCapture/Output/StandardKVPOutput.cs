/*
 * Shape of one output array element, shared by the direct, index-based and key-based output
 * converters; "key" is optional.
 */
using System;
using Newtonsoft.Json;

namespace Business.Model.Converter.JsonConverter.ExternalDataCapture.Output
{
    internal class StandardKVPOutput
    {
        [JsonProperty("key")]
        public string? Key { get; set; }
        
        [JsonProperty("fieldTemplateVersionReference")]
        public string FieldTemplateVersionReference { get; set; } = default!;
    }
}

/*
 * Reads a key-based output from the shared key/reference array, pairing each key string with its
 * field template version reference in array order. Unlike the index-based reader, this one filters
 * out no entries. A missing key is passed through as null, and duplicate keys stay as separate
 * pairs. Writing is not supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Business.Contract.Model.ExternalDataCapture.Output;
using Newtonsoft.Json;

namespace Business.Model.Converter.JsonConverter.ExternalDataCapture.Output
{
    internal class KeyBasedOutputJsonConverter : JsonConverter<IKeyBasedOutput>
    {
        public override IKeyBasedOutput? ReadJson(
            JsonReader reader,
            Type objectType,
            IKeyBasedOutput? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            var temp = serializer.Deserialize<List<StandardKVPOutput>>(reader);
            return new Output
            {
                FieldVersionReferenceMapping = temp.Select(kvp => new KeyValuePair<string, string>(kvp.Key!, kvp.FieldTemplateVersionReference)).ToList()
            };
        }

        public override void WriteJson(JsonWriter writer, IKeyBasedOutput? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private class Output : IKeyBasedOutput
        {
            public IEnumerable<KeyValuePair<string, string>> FieldVersionReferenceMapping { get; set; } = default!;
        }
    }
    
}

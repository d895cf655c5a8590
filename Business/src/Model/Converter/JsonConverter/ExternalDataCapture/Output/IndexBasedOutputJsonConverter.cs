/*
 * Reads an index-based output from the same key/reference array that the other output converters
 * read, turning each key into an integer index paired with its reference. Entries whose key is
 * null or does not parse as an int are silently dropped, so the result can be shorter than the
 * input. Order and duplicate indexes are kept as given. Writing is not supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Business.Contract.Model.ExternalDataCapture.Output;
using Newtonsoft.Json;

namespace Business.Model.Converter.JsonConverter.ExternalDataCapture.Output
{
    internal class IndexBasedOutputJsonConverter : JsonConverter<IIndexBasedOutput>
    {
        public override IIndexBasedOutput? ReadJson(
            JsonReader reader,
            Type objectType,
            IIndexBasedOutput? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            var temp = serializer.Deserialize<List<StandardKVPOutput>>(reader);
            return new Output
            {
                FieldVersionReferenceMapping = temp.Select(kvp =>
                                                    {
                                                        // TryParse accepts a sign, so "-1" becomes index -1.
                                                        // For keys "0", "x" and "2" mapped to a, b and c,
                                                        // the result is [(0,a),(2,c)].
                                                        return int.TryParse(kvp.Key, out var index)
                                                            ? new KeyValuePair<int, string>(index, kvp.FieldTemplateVersionReference) 
                                                            : (KeyValuePair<int, string>?)null;
                                                    })
                                                   .Where(kvp => kvp.HasValue)
                                                   .Select(kvp => kvp!.Value)
                                                   .ToList()
            };
        }

        public override void WriteJson(JsonWriter writer, IIndexBasedOutput? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private class Output : IIndexBasedOutput
        {
            public IEnumerable<KeyValuePair<int, string>> FieldVersionReferenceMapping { get; set; } = default!;
        }
    }
    
}

/*
 * Reads a direct output from a JSON array of objects with "key" and
 * "fieldTemplateVersionReference", keeping only the references in array order and discarding the
 * keys. For example,
 * [{"key":"a","fieldTemplateVersionReference":"r1"},{"fieldTemplateVersionReference":"r2"}] yields
 * ["r1","r2"]. Writing throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Business.Contract.Model.ExternalDataCapture.Output;
using Newtonsoft.Json;

namespace Business.Model.Converter.JsonConverter.ExternalDataCapture.Output
{
    internal class DirectOutputJsonConverter : JsonConverter<IDirectOutput>
    {
        public override IDirectOutput ReadJson(
            JsonReader reader,
            Type objectType,
            IDirectOutput? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            var temp = serializer.Deserialize<List<StandardKVPOutput>>(reader);
            return new Output
            {
                FieldVersionReferenceMapping = temp.Select(kvp => kvp.FieldTemplateVersionReference).ToList()
            };
        }

        public override void WriteJson(JsonWriter writer, IDirectOutput? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Holds the result; the list assigned in ReadJson replaces the default! placeholder.
        /// </summary>
        private class Output : IDirectOutput
        {
            public IEnumerable<string> FieldVersionReferenceMapping { get; set; } = default!;
        }
    }
}

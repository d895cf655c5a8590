/*
 * Reads a JSON object string and copies the values of configured keys to field version reference
 * keys. CanExtract only requires that the input deserialize as a JSON object. IsPerfectMatch also
 * requires the object's key set to match the configured keys exactly. Extract keeps configured
 * keys only, spreads each value over that key's references, and wraps any failure in
 * ExtractionException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.QRCode
{
    public class JsonObjectFieldVersionReferenceAndValueDataExtractor : IDataExtractor<string, IDictionary<string, string>>
    {
        /// <summary>
        /// Maps each JSON property name to the references that receive its value. The second
        /// constructor builds one-element arrays for this map.
        /// </summary>
        private readonly IDictionary<string, string[]> _jsonKeyFieldVersionReferenceMapping;

        public JsonObjectFieldVersionReferenceAndValueDataExtractor(IDictionary<string, string[]> jsonKeyFieldVersionReferenceMapping)
        {
            jsonKeyFieldVersionReferenceMapping.AssertNotNull(nameof(jsonKeyFieldVersionReferenceMapping));

            _jsonKeyFieldVersionReferenceMapping = jsonKeyFieldVersionReferenceMapping;
        }

        public JsonObjectFieldVersionReferenceAndValueDataExtractor(IDictionary<string, string> jsonKeyFieldVersionReferenceMapping) :
            this(jsonKeyFieldVersionReferenceMapping.ToDictionary(kvp => kvp.Key, kvp => new[] { kvp.Value }))
        {
        }

        public bool IsPerfectMatch(string rawData)
        {
            try
            {
                var jsonObject = JsonConvert.DeserializeObject<IDictionary<string, object>>(rawData);
                // Perfect means the key counts are equal and every JSON key is configured. For
                // example, with configured keys a and b, {"a":1,"b":2} is perfect, while {"a":1}
                // and {"a":1,"c":2} are not.
                return jsonObject.Keys.Count == _jsonKeyFieldVersionReferenceMapping.Keys.Count &&
                       jsonObject.Keys.All(key => _jsonKeyFieldVersionReferenceMapping.ContainsKey(key));
            }
            catch
            {
                return false;
            }
        }

        public bool CanExtract(string rawData)
        {
            try
            {
                // Any input that is not a JSON object, including null, makes deserialization
                // throw, and the method then returns false.
                JsonConvert.DeserializeObject<IDictionary<string, object>>(rawData);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public IDictionary<string, string> Extract(string rawData)
        {
            IDictionary<string, object> jsonObject;
            try
            {
                // DateParseHandling.None keeps date-like strings as their original text, so the
                // ToString call below does not reformat them.
                jsonObject = JsonConvert.DeserializeObject<IDictionary<string, object>>(rawData,
                    new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                return jsonObject.Keys
                    .Where(_jsonKeyFieldVersionReferenceMapping.ContainsKey)
                    .SelectMany(key =>
                    {
                        // Each value becomes text through ToString. A JSON null value makes this
                        // throw, and the catch below turns that into an ExtractionException.
                        var value = jsonObject[key].ToString();
                        return _jsonKeyFieldVersionReferenceMapping[key].Select(vr => (vr, value));
                    })
                    .DistinctBy(x => x.vr)
                    .ToDictionary(x => x.vr, x => x.value);
            }
            catch (Exception ex)
            {
                throw new ExtractionException("Provided data is not a json object string or doesn't match extractor configuration", ex);
            }
        }
    }
}

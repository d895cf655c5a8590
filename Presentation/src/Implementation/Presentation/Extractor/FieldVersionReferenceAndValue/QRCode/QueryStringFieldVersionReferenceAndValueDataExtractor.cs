/*
 * Turns a query string into a dictionary from field version reference to parameter value, using a
 * mapping from parameter name to one or more references. The single-reference constructor wraps
 * each reference in a one-element array and hands off to the main constructor. CanExtract only
 * checks that the text parses as a query string. IsPerfectMatch also compares the parsed parameter
 * names with the configured keys. Extract throws ExtractionException when parsing fails.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Extension;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.QRCode
{
    /// <summary>
    /// Maps query string parameters onto field version references; parameters not in the mapping
    /// are ignored.
    /// </summary>
    public class QueryStringFieldVersionReferenceAndValueDataExtractor : IDataExtractor<string, IDictionary<string, string>>
    {
        /// <summary>
        /// Each parameter name maps to an array of references, and every reference in that array
        /// receives the same parameter value.
        /// </summary>
        private readonly IDictionary<string, string[]> _queryStringKeyFieldVersionReferenceMapping;

        public QueryStringFieldVersionReferenceAndValueDataExtractor(IDictionary<string, string[]> queryStringKeyFieldVersionReferenceMapping)
        {
            queryStringKeyFieldVersionReferenceMapping.AssertNotNull(nameof(queryStringKeyFieldVersionReferenceMapping));

            _queryStringKeyFieldVersionReferenceMapping = queryStringKeyFieldVersionReferenceMapping;
        }

        /// <summary>
        /// For example, {"id": "fvr1"} becomes {"id": ["fvr1"]}.
        /// </summary>
        public QueryStringFieldVersionReferenceAndValueDataExtractor(IDictionary<string, string> queryStringKeyFieldVersionReferenceMapping) :
            this(queryStringKeyFieldVersionReferenceMapping.ToDictionary(kvp => kvp.Key, kvp => new[] { kvp.Value }))
        {
        }

        public bool IsPerfectMatch(string rawData)
        {
            if (!CanExtract(rawData))
            {
                return false;
            }

            if (!rawData.TryParseQueryString(out var queryKvp, true))
            {
                return false;
            }

            // A perfect match needs the same parameter count with every parameter configured, so
            // extras or missing ones fail.
            return queryKvp.Count == _queryStringKeyFieldVersionReferenceMapping.Count && queryKvp.Keys.All(k => _queryStringKeyFieldVersionReferenceMapping.ContainsKey(k));
        }

        public bool CanExtract(string rawData)
        {
            // Null and empty input are rejected before the parser is reached.
            if (string.IsNullOrEmpty(rawData))
            {
                return false;
            }

            return rawData.TryParseQueryString(out _, true);
        }

        public IDictionary<string, string> Extract(string rawData)
        {
            // Parsing happens twice, once inside CanExtract and once here to obtain the pairs.
            if (!CanExtract(rawData) || !rawData.TryParseQueryString(out var queryKvp, true))
            {
                throw new ExtractionException("Provided data is not a query string or doesn't match extractor configuration");
            }

            // Configured parameters fan out to one pair per reference. DistinctBy on the reference
            // leaves at most one pair per reference, so ToDictionary cannot hit a duplicate key
            // when two parameters share a reference.
            return queryKvp.Keys
                .Where(_queryStringKeyFieldVersionReferenceMapping.ContainsKey)
                .SelectMany(key =>
                {
                    var value = queryKvp[key];
                    return _queryStringKeyFieldVersionReferenceMapping[key].Select(vr => (vr, value));
                })
                .DistinctBy(x => x.vr)
                .ToDictionary(x => x.vr, x => x.value);
        }
    }
}

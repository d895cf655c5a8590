/*
 * Splits a delimited string on a configured separator and copies the pieces at chosen positions to
 * field version reference keys. In Extract, the index-to-references map drives the work. For each
 * index that falls inside the split result, its piece is stored under every distinct non-empty
 * reference for that index, and the first index enumerated for a reference wins. IsPerfectMatch
 * checks only that the piece count equals the highest mapped index plus one.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Extension;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.QRCode
{
    public class ArrayFieldVersionReferenceAndValueDataExtractor : IDataExtractor<string, IDictionary<string, string>>
    {
        private readonly string _separator;
        private readonly IDictionary<int, string[]> _indexFieldVersionReferenceMapping;

        public ArrayFieldVersionReferenceAndValueDataExtractor(string separator, IDictionary<int, string[]> indexFieldVersionReferenceMapping)
        {
            indexFieldVersionReferenceMapping.AssertNotNull(nameof(indexFieldVersionReferenceMapping));

            _separator = separator;
            _indexFieldVersionReferenceMapping = indexFieldVersionReferenceMapping;
        }

        /// <summary>
        /// Wraps each single reference in a one-element array so that both constructors share the
        /// same array-based mapping.
        /// </summary>
        public ArrayFieldVersionReferenceAndValueDataExtractor(string separator, IDictionary<int, string> indexFieldVersionReferenceMapping) :
            this(separator, indexFieldVersionReferenceMapping.ToDictionary(kvp => kvp.Key, kvp => new[] { kvp.Value }))
        {
        }

        public bool IsPerfectMatch(string rawData)
        {
            if (!CanExtract(rawData))
            {
                return false;
            }

            var strings = rawData.Split(new[] { _separator }, System.StringSplitOptions.None);
            // The seed of 0 means an empty map or all-negative keys give a maxIndex of 0. For
            // example, with keys 0 and 2 the maxIndex is 2, so "a|b|c" with separator "|" is
            // perfect, while "a|b" and "a|b|c|d" are not.
            var maxIndex = _indexFieldVersionReferenceMapping.Keys.Aggregate(0, (acc, x) => System.Math.Max(acc, x));

            return strings.Length == maxIndex + 1;
        }

        public bool CanExtract(string rawData)
        {
            return !string.IsNullOrEmpty(rawData);
        }

        public IDictionary<string, string> Extract(string rawData)
        {
            if (!CanExtract(rawData))
            {
                throw new ExtractionException("Provided rawData is null, or the configured seprator is null");
            }

            var strings = rawData.Split(new[] { _separator }, System.StringSplitOptions.None);
            var dict = new Dictionary<string, string>();
            foreach (var kvp in _indexFieldVersionReferenceMapping)
            {
                // Indices past the end of the split are skipped. Input with too few pieces
                // therefore yields fewer keys rather than an error.
                if (kvp.Key <= strings.Length - 1)
                {
                    // Drops null reference arrays, empty or null reference names, and duplicates
                    // within the same index before any value is copied.
                    var vrs = kvp.Value?.Where(x => !string.IsNullOrEmpty(x))?.Distinct();
                    if (vrs != null && vrs.Any())
                    {
                        var value = strings[kvp.Key];
                        foreach (var vr in vrs)
                        {
                            // Once a reference has a value, later indices mapped to it are
                            // ignored. For example, with {0:["x"], 2:["y","x"]} and "a|b|c", the
                            // result is x=a and y=c when index 0 is enumerated first.
                            if (!dict.ContainsKey(vr))
                            {
                                dict.Add(vr, value);
                            }
                        }
                    }
                }
            }

            return dict;
        }
    }
}

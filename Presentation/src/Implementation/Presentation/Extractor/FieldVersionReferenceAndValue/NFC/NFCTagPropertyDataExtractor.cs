/*
 * Copies named tag properties into field references through a map from property key to one or more
 * references. Only the key "tagId" is recognised, and it reads the tag's serial number. Any other
 * key throws ExtractionException during Extract, not at construction. CanExtract and
 * IsPerfectMatch only test that the tag is non-null.
 */
using System.Collections.Generic;
using System.Linq;
using ApplicationService.Contract.Media.NFC;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.NFC
{
    public class NFCTagPropertyDataExtractor : IDataExtractor<INFCTag, IDictionary<string, string>>
    {
        private readonly IDictionary<string, string[]> _nfcTagKeyFieldVersionReferenceMapping;

        public NFCTagPropertyDataExtractor(IDictionary<string, string[]> nfcTagKeyFieldVersionReferenceMapping)
        {
            _nfcTagKeyFieldVersionReferenceMapping = nfcTagKeyFieldVersionReferenceMapping;
        }

        /// <summary>
        /// Wraps each single reference in a one-element array so both constructors share the
        /// array-based mapping.
        /// </summary>
        public NFCTagPropertyDataExtractor(IDictionary<string, string> nfcTagKeyFieldVersionReferenceMapping)
            : this(nfcTagKeyFieldVersionReferenceMapping.ToDictionary(kvp => kvp.Key, kvp => new[] { kvp.Value }))
        { }
        
        public bool CanExtract(INFCTag rawData)
        {
            return rawData != null;
        }

        public bool IsPerfectMatch(INFCTag rawData)
        {
            return rawData != null;
        }

        public IDictionary<string, string> Extract(INFCTag rawData)
        {
            var result = new Dictionary<string, string>();
            foreach (var kvp in _nfcTagKeyFieldVersionReferenceMapping) {
                string value = null;
                var key = kvp.Key;
                var references = kvp.Value;
                switch (key) {
                    case "tagId":
                        value = rawData.SerialNumber;
                        break;
                    default:
                        // One unsupported key aborts the whole extraction, so no partial result
                        // comes back.
                        throw new ExtractionException($"Cannot extract property {key}");
                }

                // A missing or empty serial number leaves its references out of the result instead
                // of mapping them to empty strings.
                if (string.IsNullOrEmpty(value)) {
                    continue;
                }
                
                // The first property that claims a reference keeps it, and later ones are ignored,
                // so the mapping's enumeration order decides any clash.
                foreach (var reference in references) {
                    if (!result.ContainsKey(reference)) {
                        result.Add(reference, value);
                    }
                }
            }

            return result;
        }
    }
}

/*
 * Maps NDEF records by position to field references. Each configured index selects one record,
 * which the injected formatter turns into text stored under every distinct, non-empty reference
 * listed for that index. Indexes past the last record are skipped silently, and a reference
 * already filled by an earlier index keeps its first value. CanExtract requires an NDEF payload
 * with records. IsPerfectMatch also requires the record count to equal the highest configured
 * index plus one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationService.Contract.Media.NFC;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.Formatter;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.NFC
{
    public class NFCTagRecordIndexContentDataExtractor : IDataExtractor<INFCTag, IDictionary<string, string>>
    {
        private readonly IDictionary<int, string[]> _indexFieldVersionReferenceMapping;

        private readonly IFormatter<INdefRecord> _ndefRecordFormatter;

        public NFCTagRecordIndexContentDataExtractor(IDictionary<int, string[]> indexFieldVersionReferenceMapping, IFormatter<INdefRecord> ndefRecordFormatter)
        {
            indexFieldVersionReferenceMapping.AssertNotNull(nameof(indexFieldVersionReferenceMapping));
            ndefRecordFormatter.AssertNotNull(nameof(ndefRecordFormatter));
            
            _indexFieldVersionReferenceMapping = indexFieldVersionReferenceMapping;
            _ndefRecordFormatter = ndefRecordFormatter;
        }


        /// <summary>
        /// Wraps each single reference in a one-element array so both constructors share the
        /// array-based mapping.
        /// </summary>
        public NFCTagRecordIndexContentDataExtractor(IDictionary<int, string> nfcTagKeyFieldVersionReferenceMapping, IFormatter<INdefRecord> ndefRecordFormatter) : this(nfcTagKeyFieldVersionReferenceMapping.ToDictionary(kvp => kvp.Key, kvp => new[] { kvp.Value }), ndefRecordFormatter)
        { }
        
        public IDictionary<string, string> Extract(INFCTag rawData)
        {
            if (!CanExtract(rawData)) {
                throw new ExtractionException("Provided rawData cannot be extracted with this extractor");
            }
            
            var records = (rawData.Payload as INFCNdefTagPayload)?.Records.ToList();

            var result = new Dictionary<string, string>();
            foreach (var index in _indexFieldVersionReferenceMapping.Keys) {
                // With 3 records the last valid index is 2, so index 3 is skipped rather than read
                // out of range.
                if (index > records!.Count - 1) {
                    continue;
                }
                
                // A null reference array, or one holding only null or empty strings, skips the
                // index before the formatter is called.
                var fieldReferences = _indexFieldVersionReferenceMapping[index]?.Where(x => !string.IsNullOrEmpty(x))
                    ?.Distinct();

                if (fieldReferences == null || !fieldReferences.Any()) {
                    continue;
                }

                var content = _ndefRecordFormatter.Format(records[index]);
                // we put in result every reference field
                foreach (var fieldReference in fieldReferences) {
                    if (!result.ContainsKey(fieldReference)) {
                        result.Add(fieldReference, content);
                    }
                }
            }

            return result;
        }

        public bool CanExtract(INFCTag rawData)
        {
            if (rawData == null) { 
                return false;
            }
            
            if (!(rawData.Payload is INFCNdefTagPayload infcBasicNdefTagPayload)) { 
                return false;
            }

            if (infcBasicNdefTagPayload.Records == null) {
                return false;
            }

            return infcBasicNdefTagPayload.Records.Any();
        }

        public bool IsPerfectMatch(INFCTag rawData)
        {
            if (!CanExtract(rawData)) {
                return false;
            }

            // The -1 fallback is not reached here, because CanExtract has already confirmed a
            // non-null record list.
            var records = (rawData.Payload as INFCNdefTagPayload)?.Records?.Count() ?? -1;
            // Aggregate is seeded with 0, so an empty mapping gives maxIndex 0 and a perfect match
            // then means exactly one record. Keys {0,2} need exactly 3 records. A tag with 4
            // records can still be extracted but is not a perfect match.
            var maxIndex = _indexFieldVersionReferenceMapping.Keys.Aggregate(0, (acc, x) => Math.Max(acc, x));
            
            return records == maxIndex + 1;
        }
    }
}

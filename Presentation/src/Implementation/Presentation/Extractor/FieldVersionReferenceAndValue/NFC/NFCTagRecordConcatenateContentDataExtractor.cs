/*
 * Formats every NDEF record of a tag with the injected formatter and joins the texts with the
 * separator into one string, which is stored under each configured field reference. CanExtract
 * requires an NDEF payload with a non-null, non-empty record list, and Extract throws
 * ExtractionException when that check fails. For example, records formatted as "a" and "b" with
 * separator ";" give "a;b" for every reference.
 */
using System.Collections.Generic;
using System.Linq;
using ApplicationService.Contract.Media.NFC;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.Formatter;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.NFC
{
    public class NFCTagRecordConcatenateContentDataExtractor : IDataExtractor<INFCTag, IDictionary<string, string>>
    {
        private readonly IEnumerable<string> _fieldReferences;

        private readonly string _separator;

        private readonly IFormatter<INdefRecord> _ndefRecordFormatter;
        
        public NFCTagRecordConcatenateContentDataExtractor(IEnumerable<string> fieldReferences, string separator, IFormatter<INdefRecord> ndefRecordFormatter)
        {
            separator.AssertNotNull(nameof(separator));
            ndefRecordFormatter.AssertNotNull(nameof(ndefRecordFormatter));
            
            // Unlike the separator and formatter, the reference list is not asserted here. It is
            // enumerated again on each Extract call.
            _fieldReferences = fieldReferences;
            _separator = separator;
            _ndefRecordFormatter = ndefRecordFormatter;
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

            // An NDEF payload with zero records is rejected, so a joined string is never built
            // from nothing.
            return infcBasicNdefTagPayload.Records.Any();
        }

        public bool IsPerfectMatch(INFCTag rawData)
        {
            return CanExtract(rawData);
        }

        public IDictionary<string, string> Extract(INFCTag rawData)
        {
            if (!CanExtract(rawData)) {
                throw new ExtractionException("Provided rawData cannot be extracted with this extractor");
            }

            // After CanExtract passes, the payload type and a non-null record list are both
            // confirmed, so records is not null here.
            var records = (rawData.Payload as INFCNdefTagPayload)?.Records.ToList();
            // Records keep their payload order, and the formatter runs once per record.
            var concatenatedContent = string.Join(_separator, records.Select(_ndefRecordFormatter.Format));

            var distinctFieldReferences = _fieldReferences.Distinct();
            var result = new Dictionary<string, string>();
            foreach (var fieldReference in distinctFieldReferences) {
                if (!result.ContainsKey(fieldReference)) {
                    result.Add(fieldReference, concatenatedContent);
                }
            }
            
            return result;
        }
    }
}

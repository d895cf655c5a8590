/*
 * Turns an NFC tag's raw memory, given either as one byte array or as a list of byte blocks, into
 * a single string and stores that same string under every configured field reference. CanExtract
 * accepts a tag only when the serialization method is not Unknown and the payload holds at least
 * one byte. Extract calls CanExtract first and throws ExtractionException if it fails, so encoding
 * never runs on an empty dump. Blocks are flattened in order before encoding, and a reference
 * listed twice yields one key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ApplicationService.Contract.Media.NFC;
using Business.Contract.Model.ExternalDataCapture.NFC;
using Common.Extension;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.NFC
{
    public class NFCTagMemoryDumpContentDataExtractor : IDataExtractor<INFCTag, IDictionary<string, string>>
    {
        private readonly IEnumerable<string> _fieldReferences;

        private readonly MemoryDumpSerializationMethod _serializationMethod;

        public NFCTagMemoryDumpContentDataExtractor(IEnumerable<string> fieldReferences, MemoryDumpSerializationMethod serializationMethod)
        {
            fieldReferences.AssertNotNull(nameof(fieldReferences));

            _fieldReferences = fieldReferences;
            _serializationMethod = serializationMethod;
        }

        public bool CanExtract(INFCTag rawData)
        {
            // Unknown disables this extractor for every tag, while any other unlisted method value
            // still reaches Extract and falls back to UTF-8 there.
            if (_serializationMethod == MemoryDumpSerializationMethod.Unknown) {
                return false;
            }       
            
            if (rawData == null) {
                return false;
            }

            if (rawData.Payload is INFCRawTagPayload infcRawTagPayloadContent) {
                if (infcRawTagPayloadContent.RawData == null) {
                    return false;
                }
                
                return infcRawTagPayloadContent.RawData.Any();
            }

            if (rawData.Payload is INFCBlockRawTagPayload infcBlockRawTagPayloadContent) {
                // A null Blocks list makes the comparison null, so it counts as false. Because
                // blocks are flattened, a list holding only empty blocks is rejected just like an
                // empty raw array.
                return infcBlockRawTagPayloadContent.Blocks?.SelectMany(b => b)?.Any() == true;
            }
            
            return false;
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

            // Blocks {0x41,0x42} and {0x43} flatten to 41 42 43, which ASCII turns into "ABC". The
            // empty-array arm is not reached once CanExtract passes, because only these two
            // payload types are accepted.
            var rawBytes = rawData.Payload switch
            {
                INFCRawTagPayload infcRawTagPayload => infcRawTagPayload.RawData,
                INFCBlockRawTagPayload infcBlockRawTagPayload => infcBlockRawTagPayload.Blocks.SelectMany(b => b)
                    .ToArray(),
                _ => Array.Empty<byte>()
            };

            var content = _serializationMethod switch
            {
                MemoryDumpSerializationMethod.ASCII => Encoding.ASCII.GetString(rawBytes),
                MemoryDumpSerializationMethod.Hexadecimal => rawBytes.ToHexString(),
                MemoryDumpSerializationMethod.Base64 => rawBytes.ToBase64(),
                _ => Encoding.UTF8.GetString(rawBytes)
            };

            // Distinct and the ContainsKey check below both stop a repeated reference from making
            // Dictionary.Add throw on a duplicate key.
            var fieldReferences = _fieldReferences.Distinct();
            
            var result = new Dictionary<string, string>();

            foreach (var fieldReference in fieldReferences) {
                if (!result.ContainsKey(fieldReference)) {
                    result.Add(fieldReference, content);
                }
            }

            return result;
        }
    }
}

/*
 * Reads a URI from NFC tags that carry a single raw byte payload, using the shared
 * ASCII-then-UTF-8 decoding.
 */
using System;
using ApplicationService.Contract.Media.NFC;

namespace Presentation.Implementation.Presentation.Extractor.NFC
{
    public class NFCRawPayloadNFCTagUriDataExtractor : BaseNFCRawPayloadNFCTagUriDataExtractor
    {
        public override bool CanExtract(INFCTag rawData)
        {
            return rawData?.Payload is INFCRawTagPayload;
        }

        public override string Extract(INFCTag rawData)
        {
            // Any other payload type, or a null tag, makes Extract throw.
            var nfcRawTagPayload = rawData?.Payload as INFCRawTagPayload;
            if (nfcRawTagPayload == null)
            {
                throw new Exception("Cannot extract payload type: " + rawData?.Payload?.GetType().Name);
            }

            if (TryExtractUri(nfcRawTagPayload.RawData, out var uri))
            {
                return uri.ToString();
            }

            // A raw payload that holds no absolute URI yields null.
            return null;
        }

        public override bool IsPerfectMatch(INFCTag rawData)
        {
            // A perfect match requires a decodable absolute URI, whereas CanExtract checks only
            // the payload type.
            return TryExtractUri((rawData?.Payload as INFCRawTagPayload)?.RawData, out _);
        }
    }
}

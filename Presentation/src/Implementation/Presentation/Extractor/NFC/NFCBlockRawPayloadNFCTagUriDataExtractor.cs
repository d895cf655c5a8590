/*
 * Reads a URI from NFC tags whose payload is a list of raw blocks. The blocks are joined in order
 * into one byte array before decoding.
 */
using System;
using System.Linq;
using ApplicationService.Contract.Media.NFC;

namespace Presentation.Implementation.Presentation.Extractor.NFC
{
    public class NFCBlockRawPayloadNFCTagUriDataExtractor : BaseNFCRawPayloadNFCTagUriDataExtractor
    {
        public override bool CanExtract(INFCTag rawData)
        {
            return rawData?.Payload is INFCBlockRawTagPayload;
        }

        public override string Extract(INFCTag rawData)
        {
            if (!(rawData?.Payload is INFCBlockRawTagPayload))
            {
                throw new Exception("Cannot extract payload type: " + rawData?.Payload?.GetType().Name);
            }

            // The blocks are concatenated, so blocks {0x68,0x74} and {0x74,0x70} become one
            // four-byte array. A URI spanning block boundaries therefore still decodes.
            var bytesField = (rawData?.Payload as INFCBlockRawTagPayload)?.Blocks.SelectMany(x => x).ToArray();
            if (TryExtractUri(bytesField, out var uri))
            {
                return uri.ToString();
            }

            // A block payload with no absolute URI yields null rather than an exception.
            return null;
        }

        public override bool IsPerfectMatch(INFCTag rawData)
        {
            var bytesField = (rawData?.Payload as INFCBlockRawTagPayload)?.Blocks.SelectMany(x => x).ToArray();
            // Any other payload type gives null bytes and therefore false. Unlike CanExtract, this
            // also requires that a URI actually decodes.
            return TryExtractUri(bytesField, out _);
        }
    }
}

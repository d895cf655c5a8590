/*
 * Reads a URI from NFC tags that carry NDEF records. Records with a non-empty Uri are checked
 * first, in record order. Only if none of them parses as an absolute URI are the records' Message
 * texts tried. Extract throws for other payload types and returns null when no URI is found, while
 * IsPerfectMatch is true only when a URI parses.
 */
using System;
using System.Linq;
using ApplicationService.Contract.Media.NFC;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.NFC
{
    public class NdefPayloadNFCTagUriDataExtractor : IDataExtractor<INFCTag, string>
    {
        public bool CanExtract(INFCTag rawData)
        {
            return rawData?.Payload is INFCNdefTagPayload;
        }

        public string Extract(INFCTag rawData)
        {
            // Any other payload type, or a null tag, throws here instead of returning null.
            var nfcNdefTagPayload = rawData?.Payload as INFCNdefTagPayload;
            if (nfcNdefTagPayload == null)
            {
                throw new Exception("Cannot extract payload type: " + rawData?.Payload?.GetType().Name);
            }

            if (TryExtractUri(nfcNdefTagPayload, out var uri))
            {
                return uri.ToString();
            }

            return null;
        }

        public bool IsPerfectMatch(INFCTag rawData)
        {
            return TryExtractUri(rawData?.Payload as INFCNdefTagPayload, out _);
        }

        private static bool TryExtractUri(INFCNdefTagPayload ndefPayload, out Uri uri)
        {
            if (ndefPayload != null)
            {
                // Relative or malformed Uri values are skipped, not treated as a failure, so a
                // later record can still supply the URI.
                var recordsWithUri = ndefPayload.Records.Where(x => !string.IsNullOrEmpty(x.Uri));
                foreach (var record in recordsWithUri)
                {
                    if (Uri.TryCreate(record.Uri, UriKind.Absolute, out uri))
                    {
                        return true;
                    }
                }

                // This second pass covers every record, including those whose Uri was set but was
                // not absolute. For example, a record with a relative Uri and an absolute URI in
                // its Message is found here.
                foreach (var record in ndefPayload.Records)
                {
                    // A null Message becomes empty text, which never parses as an absolute URI.
                    if (Uri.TryCreate(record.Message ?? string.Empty, UriKind.Absolute, out uri))
                    {
                        return true;
                    }
                }
            }

            uri = null;
            return false;
        }
    }
}

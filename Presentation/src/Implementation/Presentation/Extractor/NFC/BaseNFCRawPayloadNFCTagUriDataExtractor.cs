/*
 * Base for NFC tag extractors that read a URI from raw payload bytes. Subclasses decide which
 * payload type they accept and pass its bytes to TryExtractUri.
 */
using System;
using System.Text;
using ApplicationService.Contract.Media.NFC;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.NFC
{
    public abstract class BaseNFCRawPayloadNFCTagUriDataExtractor : IDataExtractor<INFCTag, string>
    {
        public abstract bool CanExtract(INFCTag rawData);

        public abstract string Extract(INFCTag rawData);

        public abstract bool IsPerfectMatch(INFCTag rawData);

        protected static bool TryExtractUri(byte[] bytes, out Uri uri)
        {
            if (bytes != null)
            {
                var encodings = new[] { Encoding.ASCII, Encoding.UTF8 };
                foreach (var encoding in encodings)
                {
                    // ASCII is tried only when every byte is at most 0x7F. Any higher byte skips
                    // straight to UTF-8, which also serves as the fallback when the ASCII text is
                    // not an absolute URI.
                    if (encoding == Encoding.ASCII && Array.Exists(bytes, b => b > 0x7F))
                    {
                        continue;
                    }

                    // Only absolute URIs count. If neither encoding yields one, or the bytes are
                    // null, the result is false and uri is null.
                    if (Uri.TryCreate(encoding.GetString(bytes), UriKind.Absolute, out uri))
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

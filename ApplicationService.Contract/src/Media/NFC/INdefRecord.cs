/*
 * One NDEF record, with its type name format, raw payload bytes, and fields for the MIME type,
 * external domain and type, URI, and a text message with its language code.
 */
using System;

namespace ApplicationService.Contract.Media.NFC
{
    public interface INdefRecord
    {
        NdefTypeFormat TypeFormat { get; }

        string MimeType { get; }

        string ExternalDomain { get; }

        string ExternalType { get; }

        byte[] Payload { get; }

        string Uri { get; }

        string Message { get; }

        string LanguageCode { get; }
    }
}

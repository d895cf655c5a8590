namespace ApplicationService.Media.NFC
{
    using System.Text;
    using ApplicationService.Contract.Media.NFC;

    /// <summary>
    /// An NDEF record as a tag holds it; a well-known text record (no URI, no MIME type) gives its
    /// message and language code from its payload (status byte, language code, text).
    /// </summary>
    public class NdefRecord : INdefRecord
    {
        public NdefRecord(NdefTypeFormat typeFormat, string uri, string mimeType, byte[] payload)
        {
            this.TypeFormat = typeFormat;
            this.Uri = uri;
            this.MimeType = mimeType;
            this.Payload = payload;

            if (typeFormat == NdefTypeFormat.WellKnown && uri == null && payload?.Length > 0)
            {
                // Bit 7 of the status byte tells UTF-16 from UTF-8, its low six bits the length of
                // the language code that follows it.
                var languageCodeLength = payload[0] & 0x3F;
                var encoding = (payload[0] & 0x80) != 0 ? Encoding.BigEndianUnicode : Encoding.UTF8;
                if (1 + languageCodeLength <= payload.Length)
                {
                    this.LanguageCode = Encoding.ASCII.GetString(payload, 1, languageCodeLength);
                    this.Message = encoding.GetString(payload, 1 + languageCodeLength, payload.Length - 1 - languageCodeLength);
                }
            }
        }

        public NdefTypeFormat TypeFormat { get; }

        public string MimeType { get; }

        public string ExternalDomain => null;

        public string ExternalType => null;

        public byte[] Payload { get; }

        public string Uri { get; }

        public string Message { get; }

        public string LanguageCode { get; }
    }
}

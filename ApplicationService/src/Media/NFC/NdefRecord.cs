namespace ApplicationService.Media.NFC
{
    using System.Text;
    using ApplicationService.Contract.Media.NFC;

    /// <summary>
    /// One NDEF record as read from a tag: its type format, URI, MIME type and payload, stored as given; Message is
    /// the payload read as UTF-8 text. The external type and language are not read, so they stay null.
    /// </summary>
    public class NdefRecord : INdefRecord
    {
        public NdefRecord(NdefTypeFormat typeFormat, string uri, string mimeType, byte[] payload)
        {
            this.TypeFormat = typeFormat;
            this.Uri = uri;
            this.MimeType = mimeType;
            this.Payload = payload;
            this.Message = payload == null ? null : Encoding.UTF8.GetString(payload);
        }

        public NdefTypeFormat TypeFormat { get; }

        public string MimeType { get; }

        public string ExternalDomain { get; }

        public string ExternalType { get; }

        public byte[] Payload { get; }

        public string Uri { get; }

        public string Message { get; }

        public string LanguageCode { get; }
    }
}

// Stands in for Android.Nfc.NdefMessage and NdefRecord: a message keeps its records, a record its TNF, type and
// payload; ToUri and ToMimeType give what a URI or MIME record carries, else null.
using System.Text;

namespace Android.Nfc
{
    public sealed partial class NdefMessage : Java.Lang.Object
    {
        private readonly NdefRecord[] _records;

        public NdefMessage(NdefRecord[] records)
        {
            _records = records;
        }

        public NdefRecord[] GetRecords() => _records;
    }

    public sealed partial class NdefRecord : Java.Lang.Object
    {
        public const short TnfAbsoluteUri = 3;
        public const short TnfMimeMedia = 2;

        private readonly byte[] _type;
        private readonly byte[] _payload;

        public NdefRecord(short tnf, byte[] type, byte[] id, byte[] payload)
        {
            Tnf = tnf;
            _type = type ?? new byte[0];
            _payload = payload ?? new byte[0];
        }

        public short Tnf { get; }

        public byte[] GetPayload() => _payload;

        public string ToMimeType() => Tnf == TnfMimeMedia ? Encoding.ASCII.GetString(_type).ToLowerInvariant() : null;

        public Android.Net.Uri ToUri() => Tnf == TnfAbsoluteUri ? Android.Net.Uri.Parse(Encoding.UTF8.GetString(_type)) : null;
    }
}

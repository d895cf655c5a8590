// Stands in for Android.Nfc and Android.Nfc.Tech as 012's NFC scanner names them: this host has no NFC
// hardware, so there is no default adapter (the scanner reports NFC unsupported); a tag handed to the scanning
// activity's intent by whoever plays the platform is read through these types.
using Android.App;
using Android.Content;

namespace Android.Nfc
{
    public sealed partial class NfcAdapter : Java.Lang.Object
    {
        public const string ActionAdapterStateChanged = "android.nfc.action.ADAPTER_STATE_CHANGED";
        public const string ActionNdefDiscovered = "android.nfc.action.NDEF_DISCOVERED";
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";

        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Null: the host has no NFC adapter.
        /// </summary>
        public static NfcAdapter GetDefaultAdapter(Context context) => null;

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists)
        {
        }

        public void DisableForegroundDispatch(Activity activity)
        {
        }
    }

    public sealed partial class Tag : Java.Lang.Object
    {
        private readonly byte[] _id;
        private readonly string[] _techList;

        public Tag(byte[] id, string[] techList)
        {
            _id = id;
            _techList = techList;
        }

        public byte[] GetId() => _id;

        public string[] GetTechList() => _techList;
    }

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
        private readonly byte[] _payload;

        public NdefRecord(short tnf, byte[] payload)
        {
            Tnf = tnf;
            _payload = payload;
        }

        public short Tnf { get; }

        public Android.Net.Uri ToUri() => null;

        public string ToMimeType() => null;

        public byte[] GetPayload() => _payload;
    }
}

namespace Android.Nfc.Tech
{
    /// <summary>
    /// A tag's technology (a tag here carries none a scanner could read).
    /// </summary>
    public abstract partial class BasicTagTechnology : Java.Lang.Object
    {
        public void Connect()
        {
        }

        public byte[] Transceive(byte[] data) => new byte[0];
    }

    public sealed partial class Ndef : BasicTagTechnology
    {
        public static Ndef Get(Tag tag) => null;

        public int MaxSize { get; }

        public NdefMessage CachedNdefMessage { get; }
    }

    public sealed partial class NfcV : BasicTagTechnology
    {
        public static NfcV Get(Tag tag) => null;
    }

    public sealed partial class NfcA : BasicTagTechnology
    {
    }

    public sealed partial class NfcB : BasicTagTechnology
    {
    }

    public sealed partial class NfcF : BasicTagTechnology
    {
    }

    public sealed partial class IsoDep : BasicTagTechnology
    {
    }

    public sealed partial class MifareClassic : BasicTagTechnology
    {
    }

    public sealed partial class MifareUltralight : BasicTagTechnology
    {
    }
}

namespace Android
{
    public static partial class Manifest
    {
        public static partial class Permission
        {
            public const string Nfc = "android.permission.NFC";
        }
    }
}

// Stands in for Android.Nfc.NfcAdapter: the host has no NFC adapter, so GetDefaultAdapter gives null, as on a
// device without NFC; an adapter made here is disabled and keeps nothing dispatched to it.
using Android.App;
using Android.Content;

namespace Android.Nfc
{
    public partial class NfcAdapter : Java.Lang.Object
    {
        public const string ActionAdapterStateChanged = "android.nfc.action.ADAPTER_STATE_CHANGED";
        public const string ActionNdefDiscovered = "android.nfc.action.NDEF_DISCOVERED";
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";

        public static NfcAdapter GetDefaultAdapter(Context context) => null;

        public bool IsEnabled => false;

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists)
        {
        }

        public void DisableForegroundDispatch(Activity activity)
        {
        }
    }
}

// Stands in for Android.Nfc.NfcAdapter: the host has no NFC reader. The PROGRAM_NFC_TAG setting (environment, read
// when used) names the tag held to the reader by its ID in hex: while it is set the adapter is there and enabled,
// and an activity that enables foreground dispatch is handed the tag on the main looper, as Android delivers a
// discovered tag (OnNewIntent with ActionTagDiscovered and the tag in ExtraTag; an NDEF-formatted NfcA tag).
// Without it GetDefaultAdapter gives null, as on a device without NFC.
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Nfc
{
    public partial class NfcAdapter : Java.Lang.Object
    {
        public const string ActionAdapterStateChanged = "android.nfc.action.ADAPTER_STATE_CHANGED";
        public const string ActionNdefDiscovered = "android.nfc.action.NDEF_DISCOVERED";
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";

        /// <summary>The setting naming the ID (hex) of the tag held to the reader.</summary>
        public const string TagVariable = "PROGRAM_NFC_TAG";

        private Activity _dispatchingActivity;

        private static string HeldTag => System.Environment.GetEnvironmentVariable(TagVariable);

        public static NfcAdapter GetDefaultAdapter(Context context) => HeldTag == null ? null : new NfcAdapter();

        public bool IsEnabled => HeldTag != null;

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists)
        {
            _dispatchingActivity = activity;
            if (HeldTag is not { } id)
            {
                return;
            }

            var tag = new Tag(Convert.FromHexString(id), new[] { typeof(Tech.NfcA).FullName, typeof(Tech.MifareUltralight).FullName, typeof(Tech.Ndef).FullName });
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (_dispatchingActivity == activity)
                {
                    activity.PerformNewIntent(new Intent(ActionTagDiscovered).PutExtra(ExtraTag, tag));
                }
            });
        }

        public void DisableForegroundDispatch(Activity activity)
        {
            if (_dispatchingActivity == activity)
            {
                _dispatchingActivity = null;
            }
        }
    }
}

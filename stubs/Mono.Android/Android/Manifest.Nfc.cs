// Stands in for Android.Manifest.Permission.Nfc.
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

// Stands in for AndroidX.Core.App.ActivityCompat's permission requests: the host grants every permission asked
// for, so the activity hears back (OnRequestPermissionsResult, on the main looper) with all granted, and no
// rationale is due.
using System.Linq;
using Android.Content.PM;
using Android.OS;

namespace AndroidX.Core.App
{
    public partial class ActivityCompat : Java.Lang.Object
    {
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;

        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) =>
            new Handler(Looper.MainLooper).Post(() =>
                activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Permission.Granted).ToArray()));
    }
}

// Stands in for AndroidX.Core.Content.ContextCompat: the app's colours and drawables by resource id, and
// permissions (granted).
using Android.Content;

namespace AndroidX.Core.Content
{
    public partial class PermissionChecker : Java.Lang.Object
    {
        public const int PermissionGranted = 0;

        public static int CheckSelfPermission(Context context, string permission) => PermissionGranted;
    }

    public partial class ContextCompat : Java.Lang.Object
    {
        public static Android.Graphics.Color GetColor(Context context, int id) => context.Resources.GetColor(id, context.Theme);

        public static Java.Util.Concurrent.IExecutor GetMainExecutor(Context context) => new Java.Util.Concurrent.MainExecutor();

        /// <summary>
        /// Every permission counts as granted here, where AndroidX checks what the app has been
        /// granted.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;
    }
}

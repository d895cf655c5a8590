// Stands in for AndroidX.Core.Content.ContextCompat: the app's colours and drawables by resource id, and
// permissions (granted).
using Android.Content;

namespace AndroidX.Core.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        public static Android.Graphics.Color GetColor(Context context, int id) => context.Resources.GetColor(id, context.Theme);

        public static int CheckSelfPermission(Context context, string permission) => (int)Android.Content.PM.Permission.Granted;
    }
}

// Stands in for AndroidX.Core.App.NotificationManagerCompat as the push adapter asks it: notifications allowed.
using Android.Content;

namespace AndroidX.Core.App
{
    public partial class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => true;
    }
}

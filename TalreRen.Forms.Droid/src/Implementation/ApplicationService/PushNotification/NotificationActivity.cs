/*
 * Trampoline activity opened by a notification tap, shown with the splash theme while it lives. If
 * MainActivity already exists, the intent goes straight to PushNotificationManager. Otherwise
 * MainActivity is started with the notification's extras plus the flag
 * "StartedFromNotificationExtraKey".
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using Plugin.PushNotification;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification
{
    [Activity(Exported = false, Theme = "@style/SplashTheme")]
    public class NotificationActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (MainActivity.Instance != null)
            {
                PushNotificationManager.ProcessIntent(this, Intent, true);
            }
            else
            {
                var mainActivityIntent = new Intent(this, typeof(MainActivity));
                mainActivityIntent.PutExtra("StartedFromNotificationExtraKey", true);
                mainActivityIntent.PutExtras(Intent.Extras);
                StartActivity(mainActivityIntent);
            }

            // Both branches finish, so this activity never remains on the back stack.
            Finish();
        }
    }
}

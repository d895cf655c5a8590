// Stands in for Xamarin.Essentials' Platform on Android: it keeps the activity it is given (Init, OnResume) as
// the current one; intents and permission results need no handling here, as permissions are granted.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static partial class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static Context AppContext => Application.Context;

        public static void Init(Application application)
        {
        }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }

        public static void OnResume(Activity activity = null)
        {
            if (activity != null)
            {
                CurrentActivity = activity;
            }
        }

        public static void OnNewIntent(Intent intent)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

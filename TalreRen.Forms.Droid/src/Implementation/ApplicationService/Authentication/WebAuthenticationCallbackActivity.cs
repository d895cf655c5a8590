/*
 * Receives browser redirects that use the "rdrive" URI scheme and hands them to
 * Xamarin.Essentials' WebAuthenticatorCallbackActivity, which passes them on to WebAuthenticator.
 * Exported lets the browser launch it, NoHistory keeps it off the back stack, and SingleTop sends
 * repeat redirects to OnNewIntent. Both overrides only forward to the base class.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.Authentication
{
    [Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
    [IntentFilter(new[] { Intent.ActionView },
       Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
       DataScheme = "rdrive")]
    public class WebAuthenticationCallbackActivity : Xamarin.Essentials.WebAuthenticatorCallbackActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
        }
    }
}

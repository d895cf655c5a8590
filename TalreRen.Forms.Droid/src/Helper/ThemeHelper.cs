/*
 * Switches the app between light and dark Android themes and persists the choice in
 * Xamarin.Essentials Preferences as "light" or "dark". ApplyTheme(ctx) reads the stored choice,
 * defaulting to light, and applies it. SetThemeAsync applies a style on the UI thread, stores it,
 * and reports the outcome through a task. Applying a style sets the context theme, records the
 * matching Xamarin.Forms material theme resource in XamarinFormsMaterialThemeManager, and
 * recolours the status bar when the context is a FormsAppCompatActivity.
 */
using ApplicationService.Contract.UI;
using ApplicationService.Android.Extension;
using Xamarin.Essentials;
using TalreRen.Toolkit.XF.Platforms.Droid;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.App;

namespace TalreRen.Forms.Droid.Helper
{
    public class ThemeHelper
    {
        private const string _themePreferenceKey = "ThemePreferenceKey";
        private static ThemeHelper _instance;

        private ThemeHelper() { }

        public static ThemeHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ThemeHelper();
                }
                return _instance;
            }
        }

        public void ApplyTheme(ContextWrapper ctx)
        {
            var style = UIStyle.Light;
            if (Preferences.ContainsKey(_themePreferenceKey))
            {
                // Any stored value other than "dark", compared case-insensitively, becomes Light;
                // for example "Dark" gives Dark and "" gives Light.
                style = Convert(Preferences.Get(_themePreferenceKey, string.Empty));
            }
            ApplyTheme(style, ctx);
        }

        /// <summary>
        /// Set theme and save to preference
        /// </summary>
        /// <param name="style"></param>
        /// <param name="ctx"></param>
        /// <returns>True if success. False if failed.</returns>
        public Task<bool> SetThemeAsync(UIStyle style, FormsAppCompatActivity ctx)
        {
            var tcs = new TaskCompletionSource<bool>();
            if (ctx != null)
            {
                // The task completes only after this posted action runs, because theme and
                // status-bar changes are made on the Android UI thread.
                ctx.RunOnUiThread((System.Action)(() =>
                {
                    try
                    {
                        ApplyTheme(style, ctx);
                        // The preference is written only after ApplyTheme succeeds, so a failure
                        // leaves the stored theme unchanged.
                        Preferences.Set(_themePreferenceKey, Convert(style));
                        tcs.TrySetResult(true);
                    }
                    catch (System.Exception e)
                    {
                        // The exception is surfaced to whoever awaits the task rather than thrown
                        // on the UI thread.
                        tcs.TrySetException(e);
                    }
                }));
            }
            else
            {
                // Without an activity nothing is applied or stored, and the result is false.
                tcs.TrySetResult(false);
            }

            return tcs.Task;
        }

        private static void ApplyTheme(UIStyle style, ContextWrapper ctx)
        {
            // A UIStyle value other than Light or Dark changes nothing.
            if (style == UIStyle.Light)
            {
                ctx.SetTheme(Resource.Style.AppLightTheme);
                XamarinFormsMaterialThemeManager.XamarinFormsMaterialThemeResourceId = Resource.Style.XamarinFormsMaterialLightTheme;
                if (ctx is FormsAppCompatActivity activity)
                {
                    // The colour resource is resolved against ctx through the ToColor extension
                    // before it is applied to the status bar.
                    activity.SetStatusBarColor(Resource.Color.XamarinFormsMaterialLightFullScreenBackground.ToColor(ctx));
                }
            }
            else if (style == UIStyle.Dark)
            {
                ctx.SetTheme(Resource.Style.AppDarkTheme);
                XamarinFormsMaterialThemeManager.XamarinFormsMaterialThemeResourceId = Resource.Style.XamarinFormsMaterialDarkTheme;
                if (ctx is FormsAppCompatActivity activity)
                {
                    activity.SetStatusBarColor(Resource.Color.XamarinFormsMaterialDarkFullScreenBackground.ToColor(ctx));
                }
            }
        }

        private static UIStyle Convert(string s)
        {
            // A null string gives null, which is not equal to "dark", so it maps to Light.
            return s?.ToLowerInvariant() == "dark" ? UIStyle.Dark : UIStyle.Light;
        }

        private static string Convert(UIStyle s)
        {
            // Every style other than Dark is stored as "light".
            return s == UIStyle.Dark ? "dark" : "light";
        }
    }
}

using Android.App;
using Android.OS;
using Android.Views;

namespace TalreRen.Toolkit.XF.Helpers
{
    /// <summary>
    /// The appearance flags of an activity's system bars (a light status bar draws dark icons),
    /// which Android offers from 6.0 (API 23) on.
    /// </summary>
    static class BarStyle
    {
        public static bool IsSupported() => Build.VERSION.SdkInt >= BuildVersionCodes.M;

        public static void AddBarAppearanceFlag(Activity activity, StatusBarVisibility flag) =>
            activity.Window.DecorView.SystemUiVisibility |= flag;

        public static void RemoveBarAppearanceFlag(Activity activity, StatusBarVisibility flag) =>
            activity.Window.DecorView.SystemUiVisibility &= ~flag;
    }
}

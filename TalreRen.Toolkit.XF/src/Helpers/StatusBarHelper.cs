/*
 * Sets the Android status bar color and icon style for the current Forms activity and remembers
 * the last values applied. Reading either property returns that remembered value instead of
 * querying the window, so it starts at the defaults and changes only after a set that reached the
 * platform. A set is dropped without error when BarStyle reports no support or the current
 * activity is not a FormsAppCompatActivity.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Xamarin.Essentials.Platform;
using FormsColor = Xamarin.Forms.Color;

namespace TalreRen.Toolkit.XF.Helpers
{
    static class StatusBarHelper
    {
        static FormsColor _lastSetColor = FormsColor.Default;
        static Behaviors.StatusBarStyle _lastSetStyle = Behaviors.StatusBarStyle.Default;

        public static FormsColor StatusBarColor
        {
            get => GetNativeStatusBarColor();
            set => SetNativeStatusBarColor(value);
        }

        public static Behaviors.StatusBarStyle StatusBarStyle
        {
            get => GetNativeStatusBarStyle();
            set => SetNativeStatusBarStyle(value);
        }

        static FormsColor GetNativeStatusBarColor()
        {
            return _lastSetColor;
        }

        static void SetNativeStatusBarColor(FormsColor color)
        {
            if (!BarStyle.IsSupported() || Activity is null)
                return;

            Activity.SetStatusBarColor(color.ToAndroid());
            _lastSetColor = color;
        }

        static Behaviors.StatusBarStyle GetNativeStatusBarStyle()
        {
            return _lastSetStyle;
        }

        static void SetNativeStatusBarStyle(Behaviors.StatusBarStyle style)
        {
            if (!BarStyle.IsSupported() || Activity is null)
                return;

            // The light status bar flag makes Android draw dark icons, so DarkContent adds it and
            // every other style removes it.
            if (style == Behaviors.StatusBarStyle.DarkContent)
                BarStyle.AddBarAppearanceFlag(
                Activity,
                StatusBarVisibility.LightStatusBar);
            else
                BarStyle.RemoveBarAppearanceFlag(
                Activity,
                StatusBarVisibility.LightStatusBar);

            _lastSetStyle = style;
        }

        /// <summary>
        /// Null when the Essentials current activity is missing or of another type.
        /// </summary>
        static FormsAppCompatActivity Activity =>
            CurrentActivity as FormsAppCompatActivity;
    }
}

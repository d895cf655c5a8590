/*
 * Switches the Android application's soft-input mode to Resize while the effect is attached, so
 * the window shrinks above the keyboard, and restores the earlier mode on detach. The setting
 * belongs to the Application, not to one page, so it applies app-wide for as long as any element
 * carries the effect.
 */
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AndroidX.Core.View;
using PageApplication = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application;
using WindowSoftInputModeAdjust = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidKeyboardResizingEffect : PlatformEffect
    {
        public AndroidKeyboardResizingEffect()
        {}

        /// <summary>
        /// Nullable so detach restores only a value that attach actually read.
        /// </summary>
        WindowSoftInputModeAdjust? _originalWindowSoftInputModeAdjust;

        /// <summary>
        /// Resolved from Application.Current on every use, so it always reflects the current Forms
        /// application.
        /// </summary>
        IPlatformElementConfiguration<Xamarin.Forms.PlatformConfiguration.Android, Xamarin.Forms.Application> PlatformConfiguration
            => Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>();

        protected override void OnAttached()
        {
            _originalWindowSoftInputModeAdjust = PageApplication.GetWindowSoftInputModeAdjust(PlatformConfiguration);
            // Saving the previous mode first is what lets OnDetached undo this app-wide change.
            PageApplication.UseWindowSoftInputModeAdjust(PlatformConfiguration, WindowSoftInputModeAdjust.Resize);
        }

        protected override void OnDetached()
        {
            if (_originalWindowSoftInputModeAdjust.HasValue)
            {
                PageApplication.UseWindowSoftInputModeAdjust(PlatformConfiguration, _originalWindowSoftInputModeAdjust.Value);
            }
        }
    }
}

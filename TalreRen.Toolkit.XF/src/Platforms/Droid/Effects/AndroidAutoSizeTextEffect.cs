/*
 * Turns on uniform text auto-sizing for a native TextView when the effect is attached; other
 * control types are left alone, and detaching does not undo the setting.
 */
using Android.OS;
using Android.Widget;
using AndroidX.Core.Widget;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidAutoSizeTextEffect : PlatformEffect
    {
        private const int _maximumTextSize = 30;

        protected override void OnAttached()
        {
            if(Control is TextView control)
            {
                if(Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // Arguments are minimum size 1, maximum _maximumTextSize, step 1, then the
                    // unit code 2 for those sizes; the compat call below takes the same values on
                    // versions before O.
                    control.SetAutoSizeTextTypeUniformWithConfiguration(1, _maximumTextSize, 1, 2);
                }
                else
                {
                    TextViewCompat.SetAutoSizeTextTypeUniformWithConfiguration(control, 1, _maximumTextSize, 1, 2);
                }
            }
        }

        protected override void OnDetached() { }
    }
}

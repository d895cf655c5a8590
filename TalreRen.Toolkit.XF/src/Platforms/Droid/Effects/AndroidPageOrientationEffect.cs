/*
 * Locks the hosting Android activity to portrait or landscape, using the orientation attached to
 * the element through PageOrientationEffect. The activity's earlier requested orientation is saved
 * on attach and reapplied on detach. If no activity can be found from the view's context, both
 * steps do nothing.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidPageOrientationEffect : PlatformEffect
    {
        private Android.Views.View View => Control ?? Container;

        /// <summary>
        /// Defaults to Unspecified, the value restored if attach found no activity.
        /// </summary>
        private ScreenOrientation _originalOrientation = ScreenOrientation.Unspecified;

        protected override void OnAttached()
        {
            var currentActivity = View?.Context?.GetActivity();
            if (currentActivity is not null)
            {
                _originalOrientation = currentActivity.RequestedOrientation;
                // The Sensor variants let the device turn between both portrait, or both
                // landscape, directions. Any value other than Portrait selects landscape.
                currentActivity.RequestedOrientation = PageOrientationEffect.GetRequestedOrientation(Element) ==
                                                       PageOrientationEffect.Orientation.Portrait
                    ? ScreenOrientation.SensorPortrait
                    : ScreenOrientation.SensorLandscape;
            }
        }

        protected override void OnDetached()
        {
            var currentActivity = View?.Context?.GetActivity();
            if (currentActivity is not null)
            {
                currentActivity.RequestedOrientation = _originalOrientation;
            }
        }
    }
}

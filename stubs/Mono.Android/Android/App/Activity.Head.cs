// Stands in for the callbacks Android.App.Activity takes from the system that the head overrides: configuration
// and memory changes, and touches before the views get them.
using Android.Content;
using Android.Content.Res;
using Android.Views;

namespace Android.App
{
    public partial class Activity
    {
        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }

        public virtual void OnLowMemory()
        {
        }

        /// <summary>
        /// Whether the touch was used: no view takes one here.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => false;
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed partial class ApplicationAttribute : System.Attribute
    {
    }

    public sealed partial class ActivityAttribute
    {
        public bool HardwareAccelerated { get; set; }
    }
}

namespace Android.Views
{
    public sealed partial class MotionEvent : Java.Lang.Object
    {
    }
}

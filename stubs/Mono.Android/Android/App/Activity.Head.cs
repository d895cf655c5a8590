// Stands in for the callbacks Android.App.Activity takes from the system that the head overrides: configuration
// and memory changes.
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

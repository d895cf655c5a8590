// Stands in for Android.App.Activity (the Forms platform's pieces): the orientation asked for is kept.
namespace Android.App
{
    public partial class Activity
    {
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;

        public virtual bool DispatchTouchEvent(Android.Views.MotionEvent ev) => ContentView?.DispatchTouchEvent(ev) ?? false;
    }
}

// Stands in for Android.Content.ActivityNotFoundException: no activity handles an intent started.
namespace Android.Content
{
    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}

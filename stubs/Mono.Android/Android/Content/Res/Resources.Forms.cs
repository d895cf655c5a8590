// Stands in for Android.Content.Res.Resources (the Forms platform's pieces): the display metrics of one phone-sized
// screen.
namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        private Android.Util.DisplayMetrics _displayMetrics;

        public virtual Android.Util.DisplayMetrics DisplayMetrics => _displayMetrics ??= new Android.Util.DisplayMetrics();
    }
}

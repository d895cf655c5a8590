// Stands in for Android.Util.DisplayMetrics: a phone-sized screen of 1080 x 2340 pixels at density 2.75.
namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2.75f;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 2340;
    }
}

// Stands in for Android.Util.DisplayMetrics and IAttributeSet: one phone-sized screen (1080 x 2340 pixels at
// density 2.75, as the Xamarin.Essentials stand-in's display).
namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 2340;

        public float Density { get; set; } = 2.75f;

        public float ScaledDensity { get; set; } = 2.75f;

        public DisplayMetricsDensity DensityDpi { get; set; } = (DisplayMetricsDensity)440;
    }

    public enum DisplayMetricsDensity
    {
        Medium = 160,
        High = 240,
        Xhigh = 320,
        Xxhigh = 480
    }

    public partial interface IAttributeSet
    {
    }

    /// <summary>
    /// Stands in for Android.Util.Log (logcat): lines go to standard error.
    /// </summary>
    public static partial class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Warn(string tag, string msg) => Write("W", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        private static int Write(string level, string tag, string msg)
        {
            System.Console.Error.WriteLine($"{level}/{tag}: {msg}");
            return 0;
        }
    }
}

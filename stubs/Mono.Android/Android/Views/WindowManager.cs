// Stands in for Android's window manager, display and window metrics: one phone-sized screen (see
// Android.Util.DisplayMetrics) with no system bars.
namespace Android.Views
{
    public partial interface IWindowManager : Android.Runtime.IJavaObject
    {
        WindowMetrics CurrentWindowMetrics { get; }

        Display DefaultDisplay { get; }
    }

    internal partial class WindowManager : Java.Lang.Object, IWindowManager
    {
        public WindowMetrics CurrentWindowMetrics => new WindowMetrics();

        public Display DefaultDisplay => new Display();
    }

    public partial class WindowMetrics : Java.Lang.Object
    {
        public WindowInsets WindowInsets { get; } = new WindowInsets();

        public Android.Graphics.Rect Bounds
        {
            get
            {
                var bounds = new Android.Graphics.Rect();
                var metrics = new Android.Util.DisplayMetrics();
                bounds.Set(0, 0, metrics.WidthPixels, metrics.HeightPixels);
                return bounds;
            }
        }
    }

    public partial class WindowInsets : Java.Lang.Object
    {
        public Android.Graphics.Insets GetInsets(int typeMask) => new Android.Graphics.Insets();

        public static partial class Type
        {
            public static int StatusBars() => 1;

            public static int NavigationBars() => 2;

            public static int Ime() => 8;

            public static int SystemBars() => 7;
        }
    }

    public partial class Display : Java.Lang.Object
    {
        public void GetSize(Android.Graphics.Point outSize) => GetRealSize(outSize);

        public void GetRealSize(Android.Graphics.Point outSize)
        {
            var metrics = new Android.Util.DisplayMetrics();
            outSize.X = metrics.WidthPixels;
            outSize.Y = metrics.HeightPixels;
        }

        /// <summary>
        /// Leaves outMetrics as it was, while Android fills it with the display's size and density.
        /// </summary>
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
        }

        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }
}

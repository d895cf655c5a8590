// Stands in for the Android extension methods of Xamarin.Forms' platform: Forms colours as Android colours and
// device-independent units as pixels of the display.
using Android.Content;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));

        public static AColor ToAndroid(this Color self, Color defaultColor) => self.IsDefault ? defaultColor.ToAndroid() : self.ToAndroid();

        public static Color ToColor(this AColor color) => Color.FromRgba(color.R, color.G, color.B, color.A);
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context self, double dp) => (float)(dp * self.Resources.DisplayMetrics.Density);

        public static double FromPixels(this Context self, double pixels) => pixels / self.Resources.DisplayMetrics.Density;

        /// <summary>
        /// The activity the context is, or wraps.
        /// </summary>
        public static global::Android.App.Activity GetActivity(this Context context)
        {
            while (context != null)
            {
                if (context is global::Android.App.Activity activity)
                {
                    return activity;
                }

                context = (context as ContextWrapper)?.BaseContext;
            }

            return null;
        }
    }
}

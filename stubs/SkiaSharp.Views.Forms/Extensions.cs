// Stands in for SkiaSharp.Views.Forms' colour conversion.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class Extensions
    {
        /// <summary>
        /// The Forms colour as an SKColor, each channel scaled from 0..1 to 0..255.
        /// </summary>
        public static SKColor ToSKColor(this Color color) =>
            new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}

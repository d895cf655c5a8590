using System.Drawing;

namespace ApplicationService.Android.Extension
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Converts a <see cref="Color"/> to an instance of <see cref="global::Android.Graphics.Color"/>.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>An instance of <see cref="global::Android.Graphics.Color"/>.</returns>
        public static global::Android.Graphics.Color ToColor(this Color color)
        {
            // Argument order is red, green, blue, alpha, matching the Android Color constructor.
            return new global::Android.Graphics.Color(color.R, color.G, color.B, color.A);
        }
    }
}

/*
 * Gives an element's position on screen, from its native Android view when a renderer exists and
 * otherwise through GetLayoutCoordinates.
 */
using System.Drawing;
using Android.Views;
using AndroidX.Core.View;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Helpers
{
    static partial class VisualElementLocationFetcher
    {
        public static PointF GetCoordinatesOnScreen(VisualElement view)
        {
            return Platform.GetRenderer(view) == null ? GetLayoutCoordinates(view) : GetNativeCoordinatesOnScreen(view);
        }

        public static PointF GetNativeCoordinatesOnScreen(VisualElement view)
        {
            var renderer = Platform.GetRenderer(view);

            var nativeView = renderer.View;
            var androidLocation = new int[2];

            float density = nativeView.Context.Resources.DisplayMetrics.Density;
            nativeView.GetLocationOnScreen(androidLocation);

            // GetLocationOnScreen yields pixels, and dividing by density gives device-independent
            // units: x 525 at density 2.625 becomes 200. A renderer must exist, which
            // GetCoordinatesOnScreen checks before calling.
            return new PointF(androidLocation[0] / density, androidLocation[1] / density);
        }
    }
}

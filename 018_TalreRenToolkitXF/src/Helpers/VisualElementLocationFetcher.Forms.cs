using System.Drawing;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Helpers
{
    /// <summary>
    /// Stands in for the Android head's VisualElementLocationFetcher where no native view exists:
    /// the location is the sum of the laid-out offsets of the view and its parents.
    /// </summary>
    static class VisualElementLocationFetcher
    {
        public static PointF GetCoordinatesOnScreen(VisualElement view)
        {
            double x = 0, y = 0;
            for (Element element = view; element is VisualElement visual; element = element.Parent)
            {
                x += visual.X + visual.TranslationX;
                y += visual.Y + visual.TranslationY;
            }

            return new PointF((float)x, (float)y);
        }
    }
}

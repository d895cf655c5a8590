using System.Drawing;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Helpers
{
    static partial class VisualElementLocationFetcher
    {
        /// <summary>
        /// Where the view has no native view (it is not on a shown page), its location is the sum
        /// of the laid-out offsets of the view and its parents.
        /// </summary>
        static PointF GetLayoutCoordinates(VisualElement view)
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

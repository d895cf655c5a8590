/*
 * Locates a visual element on screen and walks its Parent chain up to the nearest enclosing page
 * or the nearest ancestor of a given type.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class VisualElementExtensions
    {
        public static (double X, double Y) GetScreenCoordinates(this VisualElement view)
        {
            var location = Helpers.VisualElementLocationFetcher.GetCoordinatesOnScreen(view);
            return (location.X, location.Y);
        }

        public static Page ParentPage(this VisualElement element)
        {
            // The search starts at the parent, so the element itself never counts even when it is
            // a Page; the result is null when no ancestor is a page.
            var parent = element.Parent;
            Page parentPage = null;
            while (parentPage == null && parent != null)
            {
                parentPage = parent as Page;
                parent = parent.Parent;
            }
            return parentPage;
        }

        public static T FindParent<T>(this VisualElement element)
            where T : VisualElement
        {
            // Same upward walk as ParentPage; returns the nearest match or null.
            var parent = element.Parent;
            while (parent != null)
            {
                if (parent is T typedParent)
                    return typedParent;

                parent = parent.Parent;
            }

            return null;
        }
    }
}

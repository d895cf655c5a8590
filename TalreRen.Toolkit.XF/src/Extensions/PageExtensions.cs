/*
 * Walks a page hierarchy down to the page that is on screen, and searches a page's internal
 * children for a named template element.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class PageExtensions
    {
        public static Page GetCurrentPage(this Page page)
        {
            if (page is NavigationPage navigationPage)
            {
                var navigation = navigationPage.Navigation;

                // Modal pages sit above the navigation stack, so the top modal wins; the check
                // against page keeps a stack whose last entry is this page from recursing forever.
                if (navigation.ModalStack.Count > 0)
                {
                    var lastModal = navigation.ModalStack.Last();
                    if (lastModal != page)
                        return GetCurrentPage(lastModal);
                }

                if (navigation.NavigationStack.Count > 0)
                {
                    var lastNav = navigation.NavigationStack.Last();
                    if (lastNav != page)
                        return GetCurrentPage(lastNav);
                }

                // Reached only when both stacks are empty or end with this page itself; a stack
                // [A, B] would already have recursed into B above.
                return GetCurrentPage(navigationPage.CurrentPage);
            }

            if (page is FlyoutPage flyoutPage)
                return GetCurrentPage(flyoutPage.Detail);

            if (page is Shell shell)
                return GetCurrentPage(shell.CurrentPage);

            return page;
        }

        public static T FindTemplateElementByName<T>(this Page page, string name)
            where T : Element
        {
            var pageController = page as IPageController;

            // A null page also lands here because as yields null; children are searched in order
            // and the first match wins.
            if (pageController is null)
                return null;

            foreach (var child in pageController.InternalChildren)
            {
                var found = child.FindByName<T>(name);
                if (found is not null)
                    return found;
            }

            return null;
        }
    }
}

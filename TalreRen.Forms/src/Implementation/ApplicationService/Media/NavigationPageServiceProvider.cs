/*
 * Wraps a root page in a NavigationPage and exposes it as a service, with the root page doubling
 * as the TService implementation. GetService casts the current page to TPage, so it returns null
 * whenever the page on top is not a TPage. Each of the four navigation lifecycle callbacks is
 * passed on to the current page if it implements INavigationAwarePage and is otherwise ignored.
 */
using ApplicationService.Xamarin.Forms.Media;
using ApplicationService.Xamarin.Forms.View;
using Xamarin.Forms;

namespace TalreRen.Forms.Implementation.ApplicationService.Media
{
    public class NavigationPageServiceProvider<TPage, TService>: NavigationPage, IServiceProvider<TService>, INavigationAwarePage
        where TPage : Page, TService
    {
        public NavigationPageServiceProvider(TPage rootPage): base(rootPage)
        {
        }
        
        public TService GetService()
        {
            return CurrentPage as TPage;
        }

        public void OnAddedToNavigationStack()
        {
            if (!(CurrentPage is INavigationAwarePage navigationAwarePage))
            {
                return;
            }

            navigationAwarePage.OnAddedToNavigationStack();
        }

        public void OnNavigatedFrom()
        {
            if (!(CurrentPage is INavigationAwarePage navigationAwarePage))
            {
                return;
            }

            navigationAwarePage.OnNavigatedFrom();
        }

        public void OnRemovedFromNavigationStack()
        {
            if (!(CurrentPage is INavigationAwarePage navigationAwarePage))
            {
                return;
            }

            navigationAwarePage.OnRemovedFromNavigationStack();
        }

        public void OnWillBeAddedToNavigationStack()
        {
            if (!(CurrentPage is INavigationAwarePage navigationAwarePage))
            {
                return;
            }

            navigationAwarePage.OnWillBeAddedToNavigationStack();
        }
    }
}

/*
 * Records navigation, given either a navigation event or a page name.
 */
using ApplicationService.Contract.Navigation;

namespace Presentation.Contract.NavigationTracking
{
    public interface INavigationTracker
    {
        void Track(NavigationEvent navigationEvent);
        void Track(string pageName);
    }
}

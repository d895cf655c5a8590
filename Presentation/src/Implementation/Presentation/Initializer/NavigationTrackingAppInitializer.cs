/*
 * Forwards each navigation event from the navigation service to the navigation tracker while the
 * subscription returned by Init is not disposed.
 */
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.NavigationTracking;
using System;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class NavigationTrackingAppInitializer : IAppInitializer
    {
        private readonly INavigationService _navigationService;
        private readonly INavigationTracker _navigationTracker;

        public NavigationTrackingAppInitializer
        (
            INavigationService navigationService,
            INavigationTracker navigationTracker
        )
        {
            navigationService.AssertNotNull(nameof(navigationService));
            navigationTracker.AssertNotNull(nameof(navigationTracker));

            _navigationService = navigationService;
            _navigationTracker = navigationTracker;
        }

        public IDisposable Init()
        {
            // Track is passed as a method group, so it receives each event as it arrives, and the
            // caller disposes the returned subscription to stop tracking.
            return _navigationService
                .NavigationEvents
                .Subscribe(_navigationTracker.Track);
        }
    }
}

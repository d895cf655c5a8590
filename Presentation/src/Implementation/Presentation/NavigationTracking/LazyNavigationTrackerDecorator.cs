/*
 * Delays creating the real tracker until the first Track call, then forwards every call to it. The
 * Lazy comes from the caller, so its thread-safety mode is set by the caller. Any exception from
 * creating the tracker surfaces from a Track call.
 */
using System;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.NavigationTracking;

namespace Presentation.Implementation.Presentation.NavigationTracking
{
    public class LazyNavigationTrackerDecorator : INavigationTracker
    {
        private readonly Lazy<INavigationTracker> _lazyNavigationTracker;

        public LazyNavigationTrackerDecorator(Lazy<INavigationTracker> lazyNavigationTracker)
        {
            lazyNavigationTracker.AssertNotNull(nameof(lazyNavigationTracker));
            _lazyNavigationTracker = lazyNavigationTracker;
        }

        public void Track(NavigationEvent navigationEvent)
        {
            _lazyNavigationTracker.Value.Track(navigationEvent);
        }

        public void Track(string pageName)
        {
            _lazyNavigationTracker.Value.Track(pageName);
        }
    }
}

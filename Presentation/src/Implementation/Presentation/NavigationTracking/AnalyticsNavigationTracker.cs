/*
 * Sends each navigation to the analytics service as a "navigation" event that carries the target
 * page name and, for navigation events, the action. It applies no filtering and adds no user or
 * device data.
 */
using System.Collections.Generic;
using ApplicationService.Analytics.Contract.Service;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.NavigationTracking;

namespace Presentation.Implementation.Presentation.NavigationTracking
{
    public class AnalyticsNavigationTracker : INavigationTracker
    {
        private readonly IAnalyticsService _analyticsService;

        public AnalyticsNavigationTracker(IAnalyticsService analyticsService)
        {
            analyticsService.AssertNotNull(nameof(analyticsService));
            _analyticsService = analyticsService;
        }

        public void Track(NavigationEvent navigationEvent)
        {
            // The view model is held weakly; if it has already been collected, the target is null,
            // the page name is empty, and the event is still logged.
            navigationEvent.WeakNavigableViewModel.TryGetTarget(out var weakViewModel);
            var pageName = weakViewModel?.GetType().Name ?? string.Empty;

            _analyticsService.LogEvent(
                "navigation", 
                new Dictionary<string, string>
                {
                    { "navigation_target", pageName },
                    { "navigation_action", navigationEvent.NavigationAction.ToString() }
                }
            );
        }

        /// <summary>
        /// This overload has no navigation action, so the event carries only the target key.
        /// </summary>
        public void Track(string pageName)
        {
            _analyticsService.LogEvent(
                "navigation",
                new Dictionary<string, string>
                {
                    { "navigation_target", pageName },
                }
            );
        }

    }
}

namespace Presentation.Implementation.Presentation.NavigationTracking
{
    using System.Collections.Generic;

    using global::ApplicationService.Contract.Navigation;

    public interface INavigationTrackerDelegate
    {
        /// <summary>
        /// Filters which navigation events or page names get tracked.
        /// </summary>
        bool ShouldTrack(NavigationEvent navigationEvent);

        bool ShouldTrack(string pageName);

        (string pageName, IDictionary<string, string> properties) Extract(NavigationEvent navigationEvent);

        (string pageName, IDictionary<string, string> properties) Extract(string pageName);
    }
}

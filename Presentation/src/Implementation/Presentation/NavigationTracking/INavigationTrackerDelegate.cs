/*
 * Hooks a navigation tracker uses for each navigation event or page name: one pair of overloads
 * decides whether it is tracked, the other yields the event name and string-keyed metadata to
 * record.
 */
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

        (string eventName, IDictionary<string, string> metaData) Extract(NavigationEvent navigationEvent);

        (string eventName, IDictionary<string, string> metaData) Extract(string pageName);
    }
}

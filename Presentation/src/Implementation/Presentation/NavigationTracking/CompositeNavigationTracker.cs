/*
 * Passes each navigation, in order, to every tracker given at construction. Each call is wrapped
 * on its own, so an exception from one tracker is dropped and the remaining trackers still run.
 */
using System.Collections.Generic;
using System.Linq;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.NavigationTracking;

namespace Presentation.Implementation.Presentation.NavigationTracking
{
    public class CompositeNavigationTracker : INavigationTracker
    {
        private readonly IEnumerable<INavigationTracker> _trackers;

        public CompositeNavigationTracker(
            IEnumerable<INavigationTracker> trackers)
        {
            trackers.AssertNotNull(nameof(trackers));

            // Copied once into a list, so the sequence is enumerated a single time and later
            // changes to the passed collection are not seen.
            _trackers = trackers.ToList();
        }

        public void Track(NavigationEvent navigationEvent)
        {
            foreach (var tracker in _trackers)
            {
                try
                {
                    tracker.Track(navigationEvent);
                }
                catch
                {
                    // Ignored
                }
            }
        }
        
        public void Track(string pageName)
        {
            foreach (var tracker in _trackers)
            {
                try
                {
                    tracker.Track(pageName);
                }
                catch
                {
                    // Ignored
                }
            }
        }
    }
}

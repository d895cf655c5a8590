/*
 * Base for trackers that leave filtering and event building to an INavigationTrackerDelegate. Each
 * Track overload asks the delegate whether to track, takes an event name and metadata from it, and
 * passes them to the subclass's abstract Track. Any exception from the delegate or the subclass is
 * logged and swallowed, so it never reaches the caller.
 */
using System;
using System.Collections.Generic;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.NavigationTracking;

namespace Presentation.Implementation.Presentation.NavigationTracking
{
    public abstract class BaseNavigationTracker : INavigationTracker
    {
        private readonly ILogger _logger;
        private readonly INavigationTrackerDelegate _navigationTrackerDelegate;

        public BaseNavigationTracker(
            ILogger logger,
            INavigationTrackerDelegate navigationTrackerDelegate)
        {
            logger.AssertNotNull(nameof(logger));
            navigationTrackerDelegate.AssertNotNull(nameof(navigationTrackerDelegate));
            
            _logger = logger;
            _navigationTrackerDelegate = navigationTrackerDelegate;
        }

        public void Track(NavigationEvent navigationEvent)
        {
            try
            {
                if (!_navigationTrackerDelegate.ShouldTrack(navigationEvent))
                {
                    return;
                }

                var (eventName, metaData) = _navigationTrackerDelegate.Extract(navigationEvent);

                Track(eventName, metaData);
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        public void Track(string pageName)
        {
            try
            {
                if (!_navigationTrackerDelegate.ShouldTrack(pageName))
                {
                    return;
                }

                var (eventName, metaData) = _navigationTrackerDelegate.Extract(pageName);

                Track(eventName, metaData);
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        /// <summary>
        /// Subclasses send the event here. It is called only after the delegate has approved the
        /// navigation, and anything it throws is logged by the public overloads.
        /// </summary>
        protected abstract void Track(string eventName, IDictionary<string, string> metaData);
    }
}

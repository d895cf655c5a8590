/*
 * Writes tracked events to the injected logger as info messages, prefixing each description with
 * its event type in brackets. For example, UserEvent("Saved") logs "[UserEvent] Saved".
 */
using Common.Contract.Logger;
using Common.Extension;

namespace Presentation.EventTracking
{
    public class EventTracker : Contract.EventTracking.IEventTracker
    {
        private readonly ILogger _logger;

        public EventTracker(
            ILogger logger)
        {
            // The constructor rejects a null logger here, so TrackEvent can use _logger without a
            // check.
            logger.AssertNotNull(nameof(logger));

            _logger = logger;
        }

        public void TrackEvent(Contract.EventTracking.EventType eventType, string description)
        {
            _logger.Info($"[{eventType}] {description}");
        }

        public void UserEvent(string description)
        {
            TrackEvent(Contract.EventTracking.EventType.UserEvent, description);
        }
    }
}

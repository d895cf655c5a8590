namespace Presentation.Contract.EventTracking
{
    public interface IEventTracker
    {
        // Generic method to track event.
        void TrackEvent(EventType eventType, string description);

        // Generic method to track user event.
        void UserEvent(string description);
    }

    /// <summary>
    /// Single member; numeric values are int-backed.
    /// </summary>
    public enum EventType : int
    {
        UserEvent
    }
}

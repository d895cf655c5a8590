/*
 * Reports each selection and deselection of a link item to the event tracker as a user event that
 * names the item's type and Id.
 */
using Business.Contract.Model;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.LinkField.Add;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add
{
    /// <summary>
    /// Selection listener meant to report link item selection to the event tracker.
    /// </summary>
    public class EventTrackerLinkItemSelectedListener<TItem> : ILinkItemSelectedListener<TItem> where TItem : IEntity
    {
        private readonly IEventTracker _eventTracker;

        public EventTrackerLinkItemSelectedListener(IEventTracker eventTracker)
        {
            eventTracker.AssertNotNull(nameof(eventTracker));

            _eventTracker = eventTracker;
        }

        public void OnItemSelected(TItem item)
        {
            // typeof(TItem) gives the short type name, so a TItem named Document with Id 7 logs
            // "Selected Document 7.".
            _eventTracker.UserEvent($"Selected {typeof(TItem).Name} {item.Id}.");
        }

        public void OnItemDeselected(TItem item)
        {
            // Uses the same format as the selection message, so the two events can be matched by
            // type and Id.
            _eventTracker.UserEvent($"Deselected {typeof(TItem).Name} {item.Id}.");
        }
    }
}

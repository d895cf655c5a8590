/*
 * Wraps one IAppAnnouncement for display. It reads its title, description and type once in the
 * constructor and keeps a reactive IsAcknowledged flag, which only this assembly can set; the
 * announcement list sets it when the item becomes current.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Announcement
{
    public class AnnouncementViewModel : ActivableBaseViewModel
    {
        private readonly IAppAnnouncement _announcement;

        public AnnouncementViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IAppAnnouncement announcement) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            announcement.AssertNotNull(nameof(announcement));

            _announcement = announcement;

            // These are get-only values taken once, so later changes on the wrapped announcement
            // do not reach the view.
            Title = _announcement.Title;
            Description = _announcement.Description;
            AnnouncementType = _announcement.AnnouncementType;
        }

        /// <summary>
        /// Accecssed from View
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Accecssed from View
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Accecssed from View
        /// </summary>
        public AnnouncementType AnnouncementType { get; }

        /// <summary>
        /// Accecssed from View
        /// </summary>
        [Reactive] public bool IsAcknowledged { get; internal set; }

        /// <summary>
        /// Exposes the wrapped model so the list can log its Id when moving to this item.
        /// </summary>
        internal IAppAnnouncement Announcement => _announcement;
    }
}

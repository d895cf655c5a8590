/*
 * Shows the announcements the user has not yet acknowledged, waits until that screen leaves
 * navigation and only then marks them acknowledged. The same pending set is fetched from the
 * persister, wrapped in a fixed delegate for the list view model factory, navigated to, and later
 * passed back to the persister, so exactly what was displayed is what gets acknowledged.
 * ShouldReviewAnnouncementsAsync asks the persister again for the same pending set, and
 * GetAndRemoveAppAnnouncementAsync reads a single announcement name from application preferences
 * and clears it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.ApplicationPreferences;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Announcement;
using Presentation.ViewModel.Announcement;

namespace Presentation.Implementation.Presentation.Service.Announcement
{
    /// <inheritdoc cref="IAppAnnouncementService" />
    public class AppAnnouncementService : IAppAnnouncementService
    {
        private readonly INavigationService _navigationService;
        private readonly IAppAnnouncementAcknowledgementPersister _appAnnouncementAcknowledgementPersister;
        /// <summary>
        /// Receives the delegate that supplies the list view model with its announcements, so the
        /// view model shows whatever set this service passes in.
        /// </summary>
        private readonly System.Func<IAnnouncementListViewModelDelegate, AnnouncementListViewModel>
            _announcementListViewModelFactory;
        private readonly IApplicationPreferencesService _applicationPreferencesService;

        /// <summary>
        ///     Constructs a new instance of the <see cref="AppAnnouncementService" /> using the provided
        ///     <see cref="INavigationService" />, <see cref="IAppAnnouncementAcknowledgementPersister"/>
        ///     and <see cref="AnnouncementListViewModel" /> factory.
        /// </summary>
        public AppAnnouncementService(INavigationService navigationService,
                                      IAppAnnouncementAcknowledgementPersister appAnnouncementAcknowledgementPersister,
                                      System.Func<IAnnouncementListViewModelDelegate, AnnouncementListViewModel>
                                          announcementListViewModelFactory,
                                      IApplicationPreferencesService applicationPreferencesService)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            appAnnouncementAcknowledgementPersister.AssertNotNull(nameof(appAnnouncementAcknowledgementPersister));
            announcementListViewModelFactory.AssertNotNull(nameof(announcementListViewModelFactory));

            _navigationService = navigationService;
            _appAnnouncementAcknowledgementPersister = appAnnouncementAcknowledgementPersister;
            _announcementListViewModelFactory = announcementListViewModelFactory;
            _applicationPreferencesService = applicationPreferencesService;
        }

        /// <summary>
        /// Completes only after the announcement screen has been removed, so callers awaiting it
        /// stay blocked while the user reads.
        /// </summary>
        public async Task ReviewAnnouncementsAsync()
        {
            var unviewedAppAnnouncements =
                await _appAnnouncementAcknowledgementPersister.GetUnacknowledgedAppAnnouncementsAsync();

            // With nothing pending, no screen is shown and the persister is not called to
            // acknowledge anything.
            if (!unviewedAppAnnouncements.Any())
                return;

            // The fetched collection is handed to the view model as is, so the screen shows the
            // same items acknowledged at the end rather than a second query's result.
            var announcementListViewModel = _announcementListViewModelFactory(
                new StaticAnnouncementListViewModelDelegate(unviewedAppAnnouncements));

            await _navigationService.NavigateToAsync(announcementListViewModel);

            // Waits for the first Removed event that refers to this view model instance; an event
            // whose weak target has already been collected also matches, since it can no longer be
            // compared and might be this screen.
            await _navigationService.NavigationEvents.Where(e =>
                                    e.NavigationAction is NavigationAction.Removed &&
                                    (!e.WeakNavigableViewModel.TryGetTarget(out var navigableViewModel) ||
                                     ReferenceEquals(navigableViewModel, announcementListViewModel)))
                                .Take(1)
                                .FirstAsync();

            // Runs only after the removal event; if navigation or the wait throws, the method
            // exits first and the announcements stay pending for the next review.
            await _appAnnouncementAcknowledgementPersister.AcknowledgedAppAnnouncementsAsync(unviewedAppAnnouncements);
        }

        public async Task<bool> ShouldReviewAnnouncementsAsync()
        {
            // Queries the persister on each call, so the answer reflects acknowledgements made
            // since the last check.
            return (await _appAnnouncementAcknowledgementPersister.GetUnacknowledgedAppAnnouncementsAsync()).Any();
        }

        /// <summary>
        /// The preference is removed whether or not it parsed, so a second call returns
        /// AppAnnouncement.Default; a missing key gives a null value, TryParse fails and Default is
        /// returned as well.
        /// </summary>
        public Task<AppAnnouncement> GetAndRemoveAppAnnouncementAsync()
        {
            var value = _applicationPreferencesService.ContainsKey(nameof(AppAnnouncement))
                ? _applicationPreferencesService.GetString(nameof(AppAnnouncement))
                : null;
            _applicationPreferencesService.Remove(nameof(AppAnnouncement));
            return Task.FromResult(System.Enum.TryParse(value, out AppAnnouncement announcement) ? announcement : AppAnnouncement.Default);
        }

        private class StaticAnnouncementListViewModelDelegate : IAnnouncementListViewModelDelegate
        {
            private readonly IEnumerable<IAppAnnouncement> _appAnnouncements;

            public StaticAnnouncementListViewModelDelegate(IEnumerable<IAppAnnouncement> appAnnouncements)
            {
                _appAnnouncements = appAnnouncements;
            }

            /// <summary>
            /// Returns the captured collection unchanged, without re-querying the persister.
            /// </summary>
            public Task<IEnumerable<IAppAnnouncement>> GetAnnouncementsAsync() => Task.FromResult(_appAnnouncements);
        }
    }
}

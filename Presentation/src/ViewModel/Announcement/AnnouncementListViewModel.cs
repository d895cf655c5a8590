/*
 * Shows announcements one at a time and closes the screen once all of them are acknowledged.
 * Reading Announcements builds the list through InitAnnouncements: the delegate's async result
 * goes into a source list, the factory wraps each item, and the first wrapped item becomes
 * CurrentAnnouncement. While the view model is active, the current item is marked acknowledged.
 * That flag drives both commands: review-next moves to the first unacknowledged item, and finish
 * pops the navigation stack once none are left.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using global::Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Announcement
{
    public class AnnouncementListViewModel : ActivableBaseViewModel
    {
        private readonly IAnnouncementListViewModelDelegate _announcementListViewModelDelegate;
        private readonly ApplicationService.Contract.Navigation.INavigationService _navigationService;
        private readonly Func<IAppAnnouncement, AnnouncementViewModel> _announcementViewModelFactory;
        private readonly Lazy<ReadOnlyObservableCollection<AnnouncementViewModel>> _lazyAnnouncements;
        private readonly ReactiveCommand<Unit, Unit> _reviewNextAnnouncementCommand;
        private readonly ReactiveCommand<Unit, Unit> _finishReviewingAnnouncementCommand;

        public AnnouncementListViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IAnnouncementListViewModelDelegate announcementListViewModelDelegate,
            ApplicationService.Contract.Navigation.INavigationService navigationService,
            Func<IAppAnnouncement, AnnouncementViewModel> announcementViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            announcementListViewModelDelegate.AssertNotNull(nameof(announcementListViewModelDelegate));
            navigationService.AssertNotNull(nameof(navigationService));
            announcementViewModelFactory.AssertNotNull(nameof(announcementViewModelFactory));

            _announcementListViewModelDelegate = announcementListViewModelDelegate;
            _navigationService = navigationService;
            _announcementViewModelFactory = announcementViewModelFactory;

            _lazyAnnouncements = this.CreateLazyReadOnlyObservableCollection(InitAnnouncements);

            // Enabled while any item is unacknowledged. AutoRefresh re-emits the change set
            // whenever an item's IsAcknowledged changes, so Any is re-checked on each
            // acknowledgement and not only when items are added or removed.
            var reviewNextAnnouncementCanExecute = this.DeferObservableSubscriptionToFirstActivation(() =>
                Announcements
                    .ToObservableChangeSet()
                    .AutoRefresh(a => a.IsAcknowledged)
                    .Select(_ => Announcements.Any(a => !a.IsAcknowledged)));
            _reviewNextAnnouncementCommand = ReactiveCommand.Create(() =>
            {
                var unacknowledgedAnnouncement = Announcements.FirstOrDefault(a => !a.IsAcknowledged);
                if (unacknowledgedAnnouncement == null)
                    return;
                EventTracker.UserEvent($"Review next announcement: {unacknowledgedAnnouncement.Announcement.Id}");
                // Setting CurrentAnnouncement is enough to acknowledge it, because of the
                // subscription in WhenActivated, and that in turn re-evaluates both can-execute
                // observables.
                CurrentAnnouncement = unacknowledgedAnnouncement;
            }, reviewNextAnnouncementCanExecute).HandleException(this);

            // Uses All instead of Any. All is true for an empty sequence, so if the delegate
            // returns zero announcements, finish is enabled and review-next stays disabled.
            var finishReviewingAnnouncementCanExecute = this.DeferObservableSubscriptionToFirstActivation(() =>
                Announcements
                    .ToObservableChangeSet()
                    .AutoRefresh(a => a.IsAcknowledged)
                    .Select(_ => Announcements.All(a => a.IsAcknowledged)));
            _finishReviewingAnnouncementCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Finish reviewing announcements");
                // CreateFromTask awaits this task, so the command counts as executing until the
                // pop completes.
                return _navigationService.PopNavigationStackAsync(false);
            }, finishReviewingAnnouncementCanExecute).HandleException(this);
        }

        [Reactive] public AnnouncementViewModel CurrentAnnouncement { get; set; }

        /// <summary>
        /// Accecssed from View
        /// </summary>
        public ReadOnlyObservableCollection<AnnouncementViewModel> Announcements => _lazyAnnouncements.Value;

        /// <summary>
        /// Accecssed from View
        /// </summary>
        public ReactiveCommand<Unit, Unit> ReviewNextAnnouncementCommand => _reviewNextAnnouncementCommand;

        /// <summary>
        /// Accecssed from View
        /// </summary>
        public ReactiveCommand<Unit, Unit> FinishReviewingAnnouncementCommand => _finishReviewingAnnouncementCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue emits the current value on subscribe, so an item chosen before
            // activation is acknowledged as soon as activation happens. The filter skips null and
            // items that are already acknowledged.
            this.WhenAnyValue(x => x.CurrentAnnouncement)
                .Where(a => a != null && !a.IsAcknowledged)
                .Subscribe(a => a.IsAcknowledged = true)
                .DisposeWith(disposables);
        }

        private ReadOnlyObservableCollection<AnnouncementViewModel> InitAnnouncements()
        {
            // Turns the single async fetch into an observable and loads its result into the source
            // list returned through the out variable.
            _announcementListViewModelDelegate.GetAnnouncementsAsync()
                .ToObservable()
                .BindToSourceList(out var announcementSourceList)
                .Subscribe()
                .DisposeWith(Disposables);

            announcementSourceList.Connect()
                .Transform(appAnnouncement => _announcementViewModelFactory(appAnnouncement).DisposeWith(Disposables))
                .Bind(out var announcements)
                .Subscribe(_ =>
                {
                    // Only the first change set that contains an item sets the current
                    // announcement. An empty first result leaves it null for a later change set to
                    // fill, and a choice made by review-next is not overwritten.
                    if (CurrentAnnouncement != null)
                        return;
                    CurrentAnnouncement = announcements.FirstOrDefault();
                })
                .DisposeWith(Disposables);
            return announcements;
        }
    }
}

/*
 * Builds one row of an item's assignee history: a team name, a date label and the users who were
 * assigned. The constructor takes a snapshot of all three, so the view has values before
 * activation. When the view model is activated, the team name and date label are kept current by
 * bindings that run on the main thread and are removed on deactivation. The user list is never
 * refreshed after construction.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Assignee;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Extension.Converter.RecordDateLabel;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Extension;

namespace Presentation.ViewModel.ItemAssign
{
    public class ItemAssigneeHistorySummaryViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Used twice: once for the constructor's initial Date, and again in WhenActivated to build
        /// the live date-label stream.
        /// </summary>
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;
        private readonly IAssignee _assignee;
        private readonly Func<Business.Contract.Model.User.IUser, UserSummaryViewModel> _userSummaryViewModelFactory;
        private readonly ReadOnlyObservableCollection<UserSummaryViewModel> _readOnlyAssignedUsers;

        public ItemAssigneeHistorySummaryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider, 
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter,
            IAssignee assignee,
            Func<Business.Contract.Model.User.IUser, UserSummaryViewModel> userSummaryViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            recordDateLabelConverter.AssertNotNull("recordDateLabelConverter");
            assignee.AssertNotNull("assignee");
            userSummaryViewModelFactory.AssertNotNull("userSummaryViewModelFactory");
            _recordDateLabelConverter = recordDateLabelConverter;
            _assignee = assignee;
            _userSummaryViewModelFactory = userSummaryViewModelFactory;

            // Users are sorted by DisplayName before they are wrapped by the factory. The backing
            // collection is held only in this local, so it can be reached only through the
            // read-only wrapper. Nothing changes it later.
            var assignedUsersSource = new ObservableCollection<UserSummaryViewModel>(
                _assignee.Users.OrderBy(u => u.DisplayName).Select(_userSummaryViewModelFactory));
            _readOnlyAssignedUsers = new ReadOnlyObservableCollection<UserSummaryViewModel>(assignedUsersSource);

            // The null-conditional means a missing Team leaves AssignedTeam null instead of
            // throwing.
            AssignedTeam = _assignee.Team?.Name;
            Date = _recordDateLabelConverter.Convert(_assignee);
        }

        [Reactive]
        public string AssignedTeam { get; private set; }

        [Reactive]
        public RecordDateLabel Date { get; private set; }

        public ReadOnlyObservableCollection<UserSummaryViewModel> AssignedUsers => _readOnlyAssignedUsers;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // Pushes the team name again whenever Team or its Name changes. ObserveOn makes sure
            // the bound property is set on the UI thread.
            _assignee.WhenAnyValue(c => c.Team.Name)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AssignedTeam)
                .DisposeWith(disposables);
            // Follows the same pattern for the date label, using the shared converter.
            _assignee.ToObservableRecordDateLabel(_recordDateLabelConverter)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Date)
                .DisposeWith(disposables);
        }
    }
}

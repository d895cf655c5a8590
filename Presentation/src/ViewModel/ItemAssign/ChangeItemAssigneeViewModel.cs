/*
 * Lets the user change an item's assignee, which is a team plus users from that team, and save it.
 * The current assignee is loaded asynchronously into a private reactive container. That container
 * sets the selected team and the baseline set of user ids. A source list of users is projected
 * into removable row view models for display, and marking a row removed deletes the user from that
 * list. The pick commands open modal pickers and write their results into the container or the
 * list. Save is enabled only when changes are allowed and the team or user set differs from the
 * baseline; it sends the choice and pops the navigation stack.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Assignee;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.ViewModel.Picker.Team;
using Presentation.ViewModel.Picker.User;
using Presentation.ViewModel.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Subjects;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension;

namespace Presentation.ViewModel.ItemAssign
{
    public class ChangeItemAssigneeViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IItemAssigneeService _itemAssigneeService;
        private readonly Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> _userGeneralUseRemovableItemViewModelFactory;
        private readonly Func<IObservable<IEnumerable<TeamOptionViewModel>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> _teamPickerViewModelFactory;
        private readonly Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> _userPickerViewModelFactory;

        /// <summary>
        /// Holds the selected team, the loaded assignee and the baseline user ids as reactive
        /// properties, so WhenAnyValue can observe them without exposing them on this view model.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _pickAssignedTeamCommand;
        /// <summary>
        /// Filled only by the Bind in the constructor, on the main thread, from the backing user
        /// source list.
        /// </summary>
        private readonly ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> _assignedUsers;
        private readonly ReactiveCommand<Unit, Unit> _pickAssignedUserCommand;

        [Reactive] public string AssignedTeam { get; private set; }
        public ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> AssignedUsers => _assignedUsers;

        public ReactiveCommand<Unit, Unit> PickAssignedTeamCommand => _pickAssignedTeamCommand;
        public ReactiveCommand<Unit, Unit> PickAssignedUserCommand => _pickAssignedUserCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        public ChangeItemAssigneeViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemAssigneeService itemAssigneeService,
            Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> userGeneralUseRemovableItemViewModelFactory,
            Func<IObservable<IEnumerable<TeamOptionViewModel>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> teamPickerViewModelFactory,
            Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            itemAssigneeService.AssertNotNull(nameof(itemAssigneeService));
            userGeneralUseRemovableItemViewModelFactory.AssertNotNull(nameof(userGeneralUseRemovableItemViewModelFactory));
            teamPickerViewModelFactory.AssertNotNull(nameof(teamPickerViewModelFactory));
            userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));

            _navigationService = navigationService;
            _itemAssigneeService = itemAssigneeService;
            _userGeneralUseRemovableItemViewModelFactory = userGeneralUseRemovableItemViewModelFactory;
            _teamPickerViewModelFactory = teamPickerViewModelFactory;
            _userPickerViewModelFactory = userPickerViewModelFactory;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Editable list of assigned users; the row collection, the user picker filter and the
            // save check are all derived from it.
            var assignedUserBackingSourceList = new SourceList<IUser>();

            assignedUserBackingSourceList
                .Connect()
                .Transform(user => _userGeneralUseRemovableItemViewModelFactory.Invoke(user, Observable.Return(true)))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _assignedUsers)
                .Subscribe()
                .DisposeWith(Disposables);

            // When a row's IsMarkedRemoved turns true, the user with the same Id is removed from
            // the source list, and the Transform pipeline then drops the row.
            _assignedUsers.ToObservableChangeSet()
                .WhenPropertyChanged(x => x.IsMarkedRemoved)
                .Where(x => x.Value)
                .Select(x => x.Sender)
                .Subscribe(user =>
                {
                    assignedUserBackingSourceList.Remove(assignedUserBackingSourceList.Items.FirstOrDefault(x => x?.Id == user.User?.Id));
                })
                .DisposeWith(Disposables);

            // AssignedTeam shows the selected team's name, or null when no team is selected.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.SelectedTeam)
                .Select(t => t?.Name)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AssignedTeam)
                .DisposeWith(Disposables);

            // Any team change replaces the user list. Users are restored only when the new team
            // matches the loaded assignee's team. For example, with loaded team A and users u1 and
            // u2, picking team B empties the list; picking A again brings back u1 and u2, and
            // users added in between are lost.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.SelectedTeam)
                .Subscribe(selectedTeam =>
                {
                    assignedUserBackingSourceList.Edit(l =>
                    {
                        l.Clear();

                        if (selectedTeam != null)
                        {
                            if (selectedTeam.Id == _propertyIsolationContainer.CurrentAssignee?.Team?.Id)
                            {
                                l.AddRange(_propertyIsolationContainer.CurrentAssignee?.Users ?? Enumerable.Empty<IUser>());
                            }
                        }
                    });
                })
                .DisposeWith(Disposables);

            // Sets SelectedTeam before the baseline ids. CurrentAssignee is already set at that
            // point, so the team subscription above finds a matching team and refills the loaded
            // users.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.CurrentAssignee)
                .Where(assignee => assignee != null)
                .Subscribe(assignee =>
                {
                    _propertyIsolationContainer.SelectedTeam = assignee.Team;
                    _propertyIsolationContainer.CurrentAssignedUserIds = new HashSet<string>(assignee.Users.Select(u => u.Id));
                })
                .DisposeWith(Disposables);

            // The loaded assignee arrives through BindTo; a null result is ignored by the Where
            // filter above.
            _itemAssigneeService.GetCurrentAssigneeAsync()
                .ToObservable()
                .BindTo(this, t => t._propertyIsolationContainer.CurrentAssignee)
                .DisposeWith(Disposables);

            // Available only while CanChangeAssignee is true. A Set result selects the chosen
            // team, and a Clear result removes the selection.
            _pickAssignedTeamCommand = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        EventTracker.UserEvent("Pick a team");

                        var picker = _teamPickerViewModelFactory.Invoke(
                            _itemAssigneeService.ObservePossibleAssignedTeams().Select(teams => teams.Select(t => new TeamOptionViewModel(t)).ToList()),
                            TeamPickerViewModel.TeamPickerOptions.From(
                                closeWhenValueSelected: true,
                                allowClearAction: true,
                                selectionMode: TeamPickerViewModel.SelectionMode.ByTeam | TeamPickerViewModel.SelectionMode.ByTeamProfile | TeamPickerViewModel.SelectionMode.ByUser));

                        // The subscription to the picker's first action is made before the modal
                        // is presented, so an action raised while it is shown is not missed.
                        var resultTask = picker.ActionObservable.FirstAsync().ToTask();

                        await _navigationService.PresentModalAsync(picker);

                        var result = await resultTask;

                        // The result is applied only after the picker reports it is no longer
                        // shown.
                        await picker.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();

                        // Actions other than Set and Clear leave the selection unchanged.
                        switch (result.Action)
                        {
                            case DataInputResultAction.Set:
                                _propertyIsolationContainer.SelectedTeam = result.Value?.Option;
                                break;

                            case DataInputResultAction.Clear:
                                _propertyIsolationContainer.SelectedTeam = null;
                                break;
                        }
                    },
                    _itemAssigneeService.CanChangeAssignee.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this, true);

            // Enabled only when a team is selected and CanChangeAssignee is true. The picker's
            // filter is rebuilt on each change to the user list, and StartWithEmpty gives it an
            // initial value before any change arrives. It accepts users who belong to the selected
            // team and are not already in the list.
            _pickAssignedUserCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Pick a user");

                    var picker = _userPickerViewModelFactory.Invoke(
                        assignedUserBackingSourceList.Connect().StartWithEmpty().ToCollection()
                            .Select(c =>
                            {
                                var alreadyAddedUsers = new HashSet<string>(c.Select(x => x.Id));

                                var selectedTeamId = _propertyIsolationContainer.SelectedTeam?.Id;

                                // The team id is read when the filter is rebuilt, which happens on
                                // list changes and not on team changes.
                                return new Func<UserOptionViewModel, bool>(u => u.Teams.ContainsKey(selectedTeamId) && !alreadyAddedUsers.Contains(u.Option.Id));
                            }),
                        UserPickerViewModel.UserPickerOptions.From(
                            closeWhenValueSelected: true,
                            allowClearAction: false,
                            selectionMode: UserPickerViewModel.SelectionMode.ByUser));

                    var resultTask = picker.ActionObservable.FirstAsync().ToTask();

                    await _navigationService.PresentModalAsync(picker);

                    var result = await resultTask;

                    await picker.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();

                    // Only a Set result adds a user; the picker is created without a clear action.
                    if (result.Action == DataInputResultAction.Set)
                    {
                        assignedUserBackingSourceList.Add(result.Value?.Option);
                    }
                },
                this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedTeam)
                    .Select(t => t != null)
                    .CombineLatest(
                        _itemAssigneeService.CanChangeAssignee,
                        (teamSelected, canChange) => teamSelected && canChange)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this, true);

            // Save requires CanChangeAssignee together with either a different team or a different
            // user set. The team test compares against the loaded assignee's team at the moment
            // SelectedTeam changes. The user test compares list size and membership with the
            // baseline ids. For example, with baseline {u1, u2} and list u1, u3, the sizes match
            // but u3 is missing from the baseline, so the lists count as different. The
            // StartWith(false) values let CombineLatest emit before the list or team streams
            // produce anything.
            var canPressSave = _itemAssigneeService.CanChangeAssignee.CombineLatest(
                _propertyIsolationContainer
                    .WhenAnyValue(x => x.SelectedTeam)
                    .Select(t => t?.Id != _propertyIsolationContainer.CurrentAssignee?.Team?.Id)
                    .StartWith(false),
                assignedUserBackingSourceList
                    .Connect()
                    .StartWithEmpty()
                    .ToCollection()
                    .CombineLatest(
                        this.WhenAnyValue(x => x._propertyIsolationContainer.CurrentAssignedUserIds),
                        (assignedUsers, currentlyAssignedUserIds) => assignedUsers.Count != currentlyAssignedUserIds.Count || assignedUsers.Any(user => !currentlyAssignedUserIds.Contains(user.Id)))
                    .StartWith(false),
                (canChange, differentTeamSelected, differentUserList) => canChange && ((differentTeamSelected || differentUserList)));

            _saveCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Save");

                    // With no team selected, an empty user set is sent. Otherwise the users come
                    // from the displayed rows, which follow the source list through a main-thread
                    // dispatch.
                    var users = _propertyIsolationContainer.SelectedTeam == null ? Enumerable.Empty<IUser>() : _assignedUsers.Select(u => u.User).ToList();

                    await _itemAssigneeService.ChangeAssigneeAsync(_propertyIsolationContainer.SelectedTeam, users);
                    // The stack is popped only after ChangeAssigneeAsync completes.
                    await _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                },
                canPressSave.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this, true);

            // Leaves without saving, and is always enabled.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");

                    return _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                })
                .HandleException(this, true);
        }

        /// <summary>
        /// Kept private so that the selection and the baseline can only be changed by this view
        /// model's subscriptions and commands.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public ITeam SelectedTeam { get; set; }
            [Reactive] public IAssignee CurrentAssignee { get; set; }
            [Reactive] public HashSet<string> CurrentAssignedUserIds { get; set; }

            public PropertyIsolationContainer()
            {
                // Starts with an empty baseline set, so the save comparison works before the
                // assignee loads: an empty list against an empty set counts as unchanged.
                CurrentAssignedUserIds = new HashSet<string>();
            }
        }
    }
}

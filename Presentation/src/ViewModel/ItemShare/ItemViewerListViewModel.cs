/*
 * Lets the user review who can view an item and add further teams and users before saving. The
 * constructor does all the wiring. Two source lists hold (isNew, entity) pairs: viewers loaded
 * from the item viewer service are flagged false, and picks from the team or user picker modals
 * are flagged true. Each list is sorted, turned into removable row view models and bound to a
 * read-only collection on the main thread. Marking a row removed deletes its pair from the source
 * list. Save is enabled only while the service allows updates and at least one new pair exists; it
 * sends just the new entities and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Team;
using Business.Contract.Model.Viewer;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.Picker.Team;
using Presentation.ViewModel.Picker.User;
using Presentation.ViewModel.Team;
using Presentation.ViewModel.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.ItemShare
{
    public class ItemViewerListViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IItemViewerService _itemViewerService;
        /// <summary>
        /// The IObservable&lt;bool&gt; argument of both row factories carries the pair's isNew
        /// flag, wrapped with Observable.Return, so each row sees a single fixed value.
        /// </summary>
        private readonly Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> _userGeneralUseRemovableItemViewModelFactory;
        private readonly Func<ITeam, IObservable<bool>, TeamGeneralUseRemovableItemViewModel>
            _teamGeneralUseRemovableItemViewModelFactory;

        /// <summary>
        /// The picker factories take a stream of filter predicates, so the picker can hide options
        /// that are already listed.
        /// </summary>
        private readonly Func<IObservable<Func<TeamOptionViewModel, bool>>, TeamPickerViewModel.TeamPickerOptions?,
                TeamPickerViewModel>
            _teamPickerViewModelFactory;

        private readonly Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?,
                UserPickerViewModel>
            _userPickerViewModelFactory;

        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        /// <summary>
        /// Bound on the main scheduler from the user source list; this is the only public view of
        /// the list, and it always mirrors the source after sorting and transformation.
        /// </summary>
        private readonly ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> _userViewers;
        private readonly ReadOnlyObservableCollection<TeamGeneralUseRemovableItemViewModel> _teamViewers;

        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _addUserCommand;
        private readonly ReactiveCommand<Unit, Unit> _addTeamCommand;

        public ItemViewerListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemViewerService itemViewerService,
            Func<IUser, IObservable<bool>, UserGeneralUseRemovableItemViewModel> userGeneralUseRemovableItemViewModelFactory,
            Func<ITeam, IObservable<bool>, TeamGeneralUseRemovableItemViewModel> teamGeneralUseRemovableItemViewModelFactory,
            Func<IObservable<Func<TeamOptionViewModel, bool>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> teamPickerViewModelFactory,
            Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory) : base(
            logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            itemViewerService.AssertNotNull(nameof(itemViewerService));
            userGeneralUseRemovableItemViewModelFactory.AssertNotNull(nameof(userGeneralUseRemovableItemViewModelFactory));
            teamGeneralUseRemovableItemViewModelFactory.AssertNotNull(nameof(teamGeneralUseRemovableItemViewModelFactory));
            teamPickerViewModelFactory.AssertNotNull(nameof(teamPickerViewModelFactory));
            userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));
            
            _navigationService = navigationService;
            _itemViewerService = itemViewerService;
            _userGeneralUseRemovableItemViewModelFactory = userGeneralUseRemovableItemViewModelFactory;
            _teamGeneralUseRemovableItemViewModelFactory = teamGeneralUseRemovableItemViewModelFactory;
            _teamPickerViewModelFactory = teamPickerViewModelFactory;
            _userPickerViewModelFactory = userPickerViewModelFactory;
            
            // The bool in each pair is true for a viewer added on this page and false for one that
            // already existed; save logic and sort order both depend on it.
            var teamsBackingSourceList = new SourceList<(bool, ITeam)>();
            var usersBackingSourceList = new SourceList<(bool, IUser)>();
            
            // Sorting by the flag descending puts newly added teams above existing ones, and ties
            // are ordered by name ascending. For example, an existing "Alpha" and a new "Zeta"
            // display as Zeta, then Alpha.
            teamsBackingSourceList.Connect()
                .Sort(
                    SortExpressionComparer<(bool, ITeam)>
                        .Descending(x => x.Item1)
                        .ThenByAscending(x => x.Item2.Name))
                .Transform(x => _teamGeneralUseRemovableItemViewModelFactory(x.Item2, Observable.Return(x.Item1)))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _teamViewers)
                .Subscribe()
                .DisposeWith(Disposables);
            // Watches every bound row's IsMarkedRemoved and reacts only when it turns true.
            // Because the rows are derived from the source list, removing the matching pair there
            // is what drops the row from TeamViewers.
            _teamViewers.ToObservableChangeSet()
                .WhenPropertyChanged(x => x.IsMarkedRemoved).Where(x => x.Value).Select(x => x.Sender)
                .Subscribe(team =>
                {
                    // Matching is by Id rather than by reference, because the row holds only the
                    // ITeam, not the tuple it came from.
                    teamsBackingSourceList.Remove(teamsBackingSourceList.Items.FirstOrDefault(x => x.Item2?.Id == team.Team?.Id));
                })
                .DisposeWith(Disposables);
            // Same pipeline as the teams list: new users first, then by DisplayName ascending.
            usersBackingSourceList.Connect()
                .Sort(
                    SortExpressionComparer<(bool, IUser)>
                        .Descending(x => x.Item1)
                        .ThenByAscending(x => x.Item2.DisplayName))
                .Transform(x => _userGeneralUseRemovableItemViewModelFactory(x.Item2, Observable.Return(x.Item1)))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _userViewers)
                .Subscribe()
                .DisposeWith(Disposables);
            // Removal of users works the same way as for teams, matched by user Id.
            _userViewers.ToObservableChangeSet()
                .WhenPropertyChanged(x => x.IsMarkedRemoved).Where(x => x.Value).Select(x => x.Sender)
                .Subscribe(user =>
                {
                    usersBackingSourceList.Remove(usersBackingSourceList.Items.FirstOrDefault(x => x.Item2?.Id == user.User?.Id));
                })
                .DisposeWith(Disposables);
            // Each Edit call clears and refills the list in one batch, so the bound collection
            // receives a single change set. Every loaded viewer is flagged false, so loading alone
            // never enables Save.
            _itemViewerService.GetViewerAsync().ToObservable().Subscribe(viewer =>
            {
                teamsBackingSourceList.Edit(l =>
                {
                    l.Clear();
                    l.AddRange(viewer.Teams.Select(t => (false, t)));
                });
                usersBackingSourceList.Edit(l =>
                {
                    l.Clear();
                    l.AddRange(viewer.Users.Select(t => (false, t)));
                });
            },
            // A failed load is reported and leaves both lists empty instead of ending the app.
            ex => ErrorTracker.NotifyAndTrackError(ex));
            // Opens a team picker as a modal and appends the chosen team as a new viewer.
            _addTeamCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Add a team");
                    
                    // The filter is rebuilt from the current team list on every change. It hides
                    // any team whose Id is already present, whether the team was loaded or newly
                    // added, so the same Id cannot be added twice through the picker.
                    var teamPickerViewModel = teamPickerViewModelFactory(
                        teamsBackingSourceList.Connect().StartWithEmpty().ToCollection()
                            .Select(c =>
                            {
                                var alreadyAddedTeams = new HashSet<string>(c.Select(x => x.Item2.Id));
                                
                                return new Func<TeamOptionViewModel, bool>(t => !alreadyAddedTeams.Contains(t.Option.Id));
                            }),
                        TeamPickerViewModel.TeamPickerOptions.From(closeWhenValueSelected: true,
                            selectionMode: TeamPickerViewModel.SelectionMode.ByTeam | TeamPickerViewModel.SelectionMode.ByTeamProfile | TeamPickerViewModel.SelectionMode.ByUser));
                    // The first action is subscribed to before the modal is presented, so a
                    // selection made while presentation is still completing is not lost.
                    var userAction = teamPickerViewModel.ActionObservable.FirstAsync().ToTask();
                    await _navigationService.PresentModalAsync(teamPickerViewModel, true);
                    var action = await userAction;
                    // Waits for the picker to report IsShown false before changing the list, so
                    // the new row appears only after the modal has closed.
                    await teamPickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();
                    // Any result other than Set, such as a cancellation, leaves the list
                    // unchanged.
                    if (action.Action == DataInputResultAction.Set)
                    {
                        // The pair is flagged true, which both floats it to the top of the sort
                        // and counts toward enabling Save.
                        teamsBackingSourceList.Add((true, action.Value.Option));
                    }
                }, 
                null, RxApp.MainThreadScheduler);
            _addTeamCommand.HandleException(this);
            
            // Mirrors AddTeamCommand for users, using the same sequence: filter out existing Ids,
            // present, await the action, wait for close, then add if set.
            _addUserCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Add a user");
                    
                    var userPickerViewModel = userPickerViewModelFactory(
                        usersBackingSourceList.Connect().StartWithEmpty().ToCollection()
                            .Select(c =>
                            {
                                var alreadyAddedUsers = new HashSet<string>(c.Select(x => x.Item2.Id));
                                
                                return new Func<UserOptionViewModel, bool>(u => !alreadyAddedUsers.Contains(u.Option.Id));
                            }),
                        UserPickerViewModel.UserPickerOptions.From(closeWhenValueSelected: true,
                            selectionMode: UserPickerViewModel.SelectionMode.ByUser | UserPickerViewModel.SelectionMode.ByTeam | UserPickerViewModel.SelectionMode.ByTeamProfile));
                    var userAction = userPickerViewModel.ActionObservable.FirstAsync().ToTask();
                    await _navigationService.PresentModalAsync(userPickerViewModel, true);
                    var action = await userAction;
                    await userPickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();
                    if (action.Action == DataInputResultAction.Set)
                    {
                        usersBackingSourceList.Add((true, action.Value.Option));
                    }
                }, 
                null, RxApp.MainThreadScheduler);
            _addUserCommand.HandleException(this);
            
            // CombineLatest emits only after all three inputs have produced a value;
            // StartWith(false) supplies one for each list before it changes. For example, with
            // canUpdate true, one new team and no new users, the result is true && (true || false)
            // = true.
            var saveCommandCanExecute = _itemViewerService.CanUpdateViewer.CombineLatest(
                teamsBackingSourceList.Connect().ToCollection()
                    .Select(c => c.Any(x => x.Item1)).StartWith(false),
                usersBackingSourceList.Connect().ToCollection()
                    .Select(c => c.Any(x => x.Item1)).StartWith(false),
                (canUpdate, hasNewTeams, hasNewUsers) => canUpdate && (hasNewTeams || hasNewUsers));
            
            // Only entries flagged new are passed to AddViewersAsync, so viewers that were already
            // present are not sent again. The page is popped only after the call completes; if the
            // call throws, the page stays open.
            _saveCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Save");
                    
                    await _itemViewerService.AddViewersAsync(
                        teamsBackingSourceList.Items.Where(x => x.Item1).Select(x => x.Item2).ToList(),
                        usersBackingSourceList.Items.Where(x => x.Item1).Select(x => x.Item2).ToList());
                    
                    await _navigationService.PopNavigationStackAsync(false);
                },
                saveCommandCanExecute.ObserveOn(SchedulerProvider.MainThreadScheduler),
                RxApp.MainThreadScheduler);
            _saveCommand.HandleException(this);
            
            // Leaves the page without calling the service, so unsaved additions are discarded.
            _backCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Back");
                    
                    await _navigationService.PopNavigationStackAsync(false);
                }, 
                null, RxApp.MainThreadScheduler);
            _backCommand.HandleException(this);
        }

        /// <summary>
        /// Exposes the same collection instance that the constructor binds, so consumers see
        /// updates in place.
        /// </summary>
        public ReadOnlyObservableCollection<TeamGeneralUseRemovableItemViewModel> TeamViewers => _teamViewers;
        public ReadOnlyObservableCollection<UserGeneralUseRemovableItemViewModel> UserViewers => _userViewers;
        public ReactiveCommand<Unit, Unit> AddTeamCommand => _addTeamCommand;
        public ReactiveCommand<Unit, Unit> AddUserCommand => _addUserCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
    }
}

/*
 * Drives a picker screen that ends with one chosen team, picked directly or reached by first
 * drilling through a team profile or a user. Teams come from a delegate and are cached in a source
 * list. Each screen fills a raw item list, and a filter-and-sort pipeline copies the matching
 * items into the bound Items collection. A stack of selection history entries records the
 * drill-down path so Back can rebuild earlier screens, and the current selection mode drives the
 * title, the filtering flag and the filter reset. Results leave through a subject as Set, Clear or
 * Cancel, after the navigation stack is popped when the options ask for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Team;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Sorter;
using Presentation.Extension;
using Presentation.Extension.Entity.Team;
using Presentation.Extension.Entity.User;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.Team
{
    /// <summary>
    /// OnFirstActivation starts the team feed and the filter pipeline. WhenActivated binds the
    /// title and filter state to the current selection mode for the activation it is given.
    /// </summary>
    public class TeamPickerViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Bit flags, so options can allow several modes, e.g. ByTeam | ByUser = 5.
        /// TryHandleSelectionMode acts directly only on a single-flag value. A combination leads to
        /// a screen listing each set flag as an option, and 0 leads to an empty list.
        /// </summary>
        [Flags]
        public enum SelectionMode
        {
            ByTeam = 1 << 0,
            ByTeamProfile = 1 << 1,
            ByUser = 1 << 2
        }

        /// <summary>
        /// Immutable picker settings. Null sorters fall back to the defaults injected into the view
        /// model when the filter pipeline sorts.
        /// </summary>
        public struct TeamPickerOptions
        {
            private TeamPickerOptions(
                bool closeWhenValueSelected,
                bool allowClearAction,
                SelectionMode selectionMode,
                ISorter<TeamOptionViewModel> teamSorter,
                ISorter<TeamProfileOptionViewModel> teamProfileSorter,
                ISorter<UserOptionViewModel> userSorter)
            {
                CloseWhenValueSelected = closeWhenValueSelected;
                AllowClearAction = allowClearAction;
                SelectionMode = selectionMode;
                TeamSorter = teamSorter;
                TeamProfileSorter = teamProfileSorter;
                UserSorter = userSorter;
            }

            public bool CloseWhenValueSelected { get; }

            public bool AllowClearAction { get; }

            public SelectionMode SelectionMode { get; }

            public ISorter<TeamOptionViewModel> TeamSorter { get; }

            public ISorter<TeamProfileOptionViewModel> TeamProfileSorter { get; }

            public ISorter<UserOptionViewModel> UserSorter { get; }

            /// <summary>
            /// Gives the same values as From() with no arguments: close on selection, allow Clear
            /// and offer all three modes. The first screen is therefore the mode list.
            /// </summary>
            public static TeamPickerOptions Default()
            {
                return From(
                    true,
                    true,
                    SelectionMode.ByTeam |
                    SelectionMode.ByTeamProfile |
                    SelectionMode.ByUser);
            }

            /// <summary>
            /// Every argument is optional, and only the ones given differ from Default.
            /// </summary>
            public static TeamPickerOptions From(
                bool closeWhenValueSelected = true,
                bool allowClearAction = true,
                SelectionMode selectionMode =
                    SelectionMode.ByTeam |
                    SelectionMode.ByTeamProfile |
                    SelectionMode.ByUser,
                ISorter<TeamOptionViewModel> teamSorter = null,
                ISorter<TeamProfileOptionViewModel> teamProfileSorter = null,
                ISorter<UserOptionViewModel> userSorter = null)
            {
                return new TeamPickerViewModel.TeamPickerOptions(
                    closeWhenValueSelected,
                    allowClearAction,
                    selectionMode,
                    teamSorter,
                    teamProfileSorter,
                    userSorter);
            }
        }

        public TeamPickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IConstantProvider constantProvider,
            ITeamPickerViewModelDelegate teamPickerViewModelDelegate,
            ISorter<TeamOptionViewModel> defaultTeamSorter,
            ISorter<TeamProfileOptionViewModel> defaultTeamProfileSorter,
            ISorter<UserOptionViewModel> defaultUserSorter,
            TeamPickerOptions? options = default)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // All collaborators are required. The sorters are the fallback whenever the options
            // leave a sorter null.
            navigationService.AssertNotNull(nameof(navigationService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            teamPickerViewModelDelegate.AssertNotNull(nameof(teamPickerViewModelDelegate));
            defaultTeamSorter.AssertNotNull(nameof(defaultTeamSorter));
            defaultTeamProfileSorter.AssertNotNull(nameof(defaultTeamProfileSorter));
            defaultUserSorter.AssertNotNull(nameof(defaultUserSorter));

            _navigationService = navigationService;
            _constantProvider = constantProvider;
            _teamPickerViewModelDelegate = teamPickerViewModelDelegate;
            _defaultTeamSorter = defaultTeamSorter;
            _defaultTeamProfileSorter = defaultTeamProfileSorter;
            _defaultUserSorter = defaultUserSorter;
            // The user feed subscription is disposed together with the view model's other
            // subscriptions.
            _usersSubscription.DisposeWith(Disposables);
            // A null options value means Default. A default-constructed struct instead carries
            // mode 0, false flags and null sorters.
            _pickerOptions = options ?? TeamPickerOptions.Default();
            _closeWhenValueSelected = _pickerOptions.CloseWhenValueSelected;
            _propertyIsolationContainer = new PropertyIsolationContainer();
            // Seeded with default so the subject exists before any result. ActionObservable
            // filters that seed out.
            _actionSubject =
                new BehaviorSubject<DataInputResult<TeamOptionViewModel>>(default);

            // The lists hold, in order: the latest teams from the delegate, the current screen's
            // items before filtering, and the filtered, sorted items shown to the view.
            _teamSourceList = new SourceList<TeamOptionViewModel>();
            _rawItemSourceList = new SourceList<IOptionViewModel>();
            _filteredAndSortedItemSourceList = new SourceList<IOptionViewModel>();
            // Items is bound here because _items is readonly and can only be assigned in the
            // constructor, through Bind's out parameter. Updates reach it on the main thread.
            _filteredAndSortedItemSourceList
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _items)
                .Subscribe()
                .DisposeWith(Disposables);

            // Cancel always pops the navigation stack, unlike Clear and selection, which depend on
            // CloseWhenValueSelected. The result is emitted only after the pop completes.
            _cancelCommand = ReactiveUI.ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        EventTracker.UserEvent("Back");
                        await _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false);

                        _actionSubject.OnNext(DataInputResult<TeamOptionViewModel>.Cancel);
                    })
                .HandleException(this);

            // Back is available whenever at least one drill-down step is recorded.
            var canGoBack = _propertyIsolationContainer.SelectionHistories
                .ObserveCount()
                .Select(c => c > 0);

            _backCommand = ReactiveUI.ReactiveCommand.Create(
                () =>
                {
                    EventTracker.UserEvent("Back");
                    var selectionHistories = _propertyIsolationContainer.SelectionHistories;
                    // The top entry is the current screen, so it is dropped first. The new top, if
                    // any, is shown again. With an empty stack the initial screen is rebuilt from
                    // the configured modes.
                    selectionHistories.Pop();

                    // E.g. stack [mode ByUser, user U]: Back removes U and re-shows the user list.
                    // A second Back empties the stack and rebuilds the first screen.
                    if (selectionHistories.TryPeek(out var history))
                    {
                        HandleSelectionHistory(history);
                    }
                    else if (!TryHandleSelectionMode(_pickerOptions.SelectionMode))
                    {
                        ShowSelectionOptions(_pickerOptions.SelectionMode);
                    }
                },
                canGoBack);

            // Clear is offered only on the first screen of a picker that allows it. Once one
            // history entry is pushed, canGoBack turns true and Clear is disabled.
            var canCleat = Observable
                .CombineLatest(
                    Observable.Return(_pickerOptions.AllowClearAction),
                    canGoBack,
                    (allowed, canGoBack) => allowed && !canGoBack);

            _clearCommand = ReactiveUI.ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        EventTracker.UserEvent("Clear");
                        // With CloseWhenValueSelected false the picker stays open and only the
                        // Clear result is emitted.
                        if (_closeWhenValueSelected)
                        {
                            await _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                        }

                        _actionSubject.OnNext(DataInputResult<TeamOptionViewModel>.Clear);
                    },
                    canExecute: canCleat)
                .HandleException(this);

            // Choosing a team finishes the picker. Any other option is a drill-down step that is
            // recorded on the history stack and then shown.
            _selectItemCommand = ReactiveUI.ReactiveCommand.CreateFromTask<IOptionViewModel>(
                    async vm =>
                    {
                        if (vm is TeamOptionViewModel tvm)
                        {
                            EventTracker.UserEvent("Select Team " + tvm.Team.ToLogString());
                            if (_closeWhenValueSelected)
                            {
                                await _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                            }

                            _actionSubject.OnNext(DataInputResult<TeamOptionViewModel>.Set(tvm));
                        }
                        else
                        {
                            // Each other option kind becomes one history entry. The generic
                            // entries keep the chosen profile or user, so Back can rebuild the
                            // team list for them later.
                            SelectionHistory selectionHistory = null;
                            if (vm is TeamProfileOptionViewModel pvm)
                            {
                                EventTracker.UserEvent(
                                    "Select Team Profile " + pvm.TeamProfile.ToLogString());
                                selectionHistory = new SelectionHistory<TeamProfileOptionViewModel>
                                {
                                    SelectionMode = SelectionMode.ByTeamProfile,
                                    Value = pvm
                                };
                            }
                            else if (vm is UserOptionViewModel uvm)
                            {
                                EventTracker.UserEvent("Select User " + uvm.User.ToLogString());
                                selectionHistory = new SelectionHistory<UserOptionViewModel>
                                {
                                    SelectionMode = SelectionMode.ByUser,
                                    Value = uvm
                                };
                            }
                            else if (vm is SelectionModeOptionViewModel<SelectionMode> somvm)
                            {
                                EventTracker.UserEvent("Select Mode " + somvm.Value);
                                selectionHistory = new SelectionHistory
                                {
                                    SelectionMode = somvm.Value
                                };
                            }

                            // Pushed before being shown, so the top of the stack always matches
                            // the current screen. Back and InitializeItems rely on that.
                            _propertyIsolationContainer.SelectionHistories.Push(selectionHistory);
                            HandleSelectionHistory(selectionHistory);
                        }
                    })
                .HandleException(this);
        }

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public bool SupportsFiltering { get; private set; }

        [Reactive]
        public bool IsShown { get; set; }

        [Reactive]
        public string FilterText { get; set; }

        public ReadOnlyObservableCollection<IOptionViewModel> Items => _items;

        public ReactiveUI.ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveUI.ReactiveCommand<Unit, Unit> ClearCommand => _clearCommand;

        public ReactiveUI.ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        public ReactiveUI.ReactiveCommand<IOptionViewModel, Unit> SelectItemCommand =>
            _selectItemCommand;

        /// <summary>
        /// BehaviorSubject replays its latest value to each new subscriber. The null check keeps
        /// the default seed from being delivered as a result, while a later result is still
        /// replayed to late subscribers.
        /// </summary>
        internal IObservable<DataInputResult<TeamOptionViewModel>> ActionObservable =>
            _actionSubject
                .Where(x => x != null)
                .AsObservable();

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Each team update replaces the cached teams and rebuilds the current screen, so a
            // list already on screen reflects the new teams.
            _teamPickerViewModelDelegate.ObserveTeams()
                .Subscribe(teams =>
                {
                    _teamSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.Add(teams);
                    });

                    InitializeItems();
                },
                ex => Logger.Error(ex))
                .DisposeWith(Disposables);

            // Recomputes the shown list whenever the raw items or the filter text change.
            Observable.CombineLatest(
                    _rawItemSourceList.Connect().ToCollection(),
                    this.WhenAnyValue(x => x.FilterText)
                        .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                        .StartWith(string.Empty)
                        .DistinctUntilChanged(),
                    (items, filterText) => new { Items = items, FilterText = filterText })
                .Subscribe(
                    x =>
                    {
                        // The first item decides the kind of screen, and only items of that type
                        // are kept, filtered and sorted. Mode options and an empty list fall
                        // through unchanged, so the mode list is never filtered or sorted.
                        var firstItem = x.Items.FirstOrDefault();

                        // Case-insensitive substring match on Text, e.g. filter "ket" keeps
                        // "Marketing". Once a filter is set, an item with null Text is dropped.
                        Func<IOptionViewModel, bool> filteringPredicate =
                            string.IsNullOrEmpty(x.FilterText)
                                ? _ => true
                                : (Func<IOptionViewModel, bool>)(o =>
                                    o.Text?.Contains(
                                        x.FilterText,
                                        StringComparison.InvariantCultureIgnoreCase) == true);
                        IEnumerable<IOptionViewModel> items = x.Items;

                        if (firstItem is UserOptionViewModel)
                        {
                            // The sorter from the options wins, otherwise the injected default is
                            // used. The two branches below follow the same rule.
                            var sorter = _pickerOptions.UserSorter ?? _defaultUserSorter;

                            var rawItems = items
                                .Where(i => i is UserOptionViewModel)
                                .Cast<UserOptionViewModel>()
                                .Where(i => filteringPredicate(i));
                            items = sorter.Sort(rawItems);
                        }
                        else if (firstItem is TeamOptionViewModel)
                        {
                            var sorter = _pickerOptions.TeamSorter ?? _defaultTeamSorter;

                            var rawItems = items
                                .Where(i => i is TeamOptionViewModel)
                                .Cast<TeamOptionViewModel>()
                                .Where(i => filteringPredicate(i));
                            items = sorter.Sort(rawItems);
                        }
                        else if (firstItem is TeamProfileOptionViewModel)
                        {
                            var sorter = _pickerOptions.TeamProfileSorter ?? _defaultTeamProfileSorter;

                            var rawItems = items
                                .Where(i => i is TeamProfileOptionViewModel)
                                .Cast<TeamProfileOptionViewModel>()
                                .Where(i => filteringPredicate(i));
                            items = sorter.Sort(rawItems);
                        }

                        // Cleared and refilled in one edit, so the bound collection receives a
                        // single change set.
                        _filteredAndSortedItemSourceList.Edit(l =>
                        {
                            l.Clear();
                            l.Add(items);
                        });
                    })
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // A null mode means the mode list, which gets the general picker title.
            this.WhenAnyValue(x => x._propertyIsolationContainer.CurrentSelectionMode)
                .Select(
                    m =>
                    {
                        switch (m)
                        {
                            case SelectionMode.ByTeam:
                                return Presentation.Resources.i18n.Strings
                                    .TeamPickerSelectionModeSelectTeamTitle;
                            case SelectionMode.ByTeamProfile:
                                return Presentation.Resources.i18n.Strings
                                    .TeamPickerSelectionModeSelectByTeamProfileTitle;
                            case SelectionMode.ByUser:
                                return Presentation.Resources.i18n.Strings
                                    .TeamPickerSelectionModeSelectByUserTitle;
                            default:
                                return Strings.TeamPickerTitle;
                        }
                    })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            // Filtering is offered only on team, profile or user lists, not on the mode list.
            this.WhenAnyValue(x => x._propertyIsolationContainer.CurrentSelectionMode)
                .Select(m => m != null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.SupportsFiltering)
                .DisposeWith(disposables);

            // Each mode change clears the filter text, so a filter typed on one screen does not
            // carry into the next.
            this.WhenAnyValue(x => x._propertyIsolationContainer.CurrentSelectionMode)
                .Select(_ => string.Empty)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FilterText)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Runs on each team update. It re-shows the top history entry, or, with an empty stack,
        /// builds the first screen from the configured modes.
        /// </summary>
        private void InitializeItems()
        {
            if (_propertyIsolationContainer.SelectionHistories.TryPeek(out var history))
            {
                HandleSelectionHistory(history);
            }
            else
            {
                var selectionMode = _pickerOptions.SelectionMode;
                if (!TryHandleSelectionMode(selectionMode))
                {
                    ShowSelectionOptions(selectionMode);
                }
            }
        }

        /// <summary>
        /// Shows the list for exactly one mode and returns true. A combined or zero value returns
        /// false, so the caller shows the mode list instead; e.g. ByTeam | ByUser (5) equals none
        /// of the cases. The predicate defaults to accepting every item.
        /// </summary>
        private bool TryHandleSelectionMode(
            SelectionMode selectionMode,
            Func<IOptionViewModel, bool> filteringPredicate = null)
        {
            filteringPredicate = filteringPredicate ?? (_ => true);
            if (selectionMode == SelectionMode.ByTeam)
            {
                ShowTeams(_teamSourceList.Items.Where(x => filteringPredicate(x)));
                return true;
            }
            else if (selectionMode == SelectionMode.ByTeamProfile)
            {
                // Profiles are derived from the cached teams, one per profile Id, so two teams
                // sharing a profile yield a single option. New option view models are built on
                // each call.
                var tmp = _teamSourceList.Items
                    .Select(t => t.Team.TeamProfile)
                    .DistinctBy(t => t.Id)
                    .Select(p => new TeamProfileOptionViewModel(p))
                    .Where(x => filteringPredicate(x))
                    .ToList();
                ShowTeamProfiles(tmp);
                return true;
            }
            else if (selectionMode == SelectionMode.ByUser)
            {
                // The subscription replaces any earlier one and ends when another list is shown.
                // Each user update replaces the shown list.
                _usersSubscription.Disposable = _teamPickerViewModelDelegate
                    .ObserveUsers()
                    .Subscribe(users => ShowUsers(users.Where(x => filteringPredicate(x))));
                return true;
            }

            return false;
        }

        private void ShowTeams(IEnumerable<TeamOptionViewModel> teams)
        {
            // Showing any non-user list ends the user feed, so later user updates cannot overwrite
            // this screen.
            _usersSubscription.Disposable = null;
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(teams);
            });

            _propertyIsolationContainer.CurrentSelectionMode =
                SelectionMode.ByTeam;
        }

        private void ShowTeamProfiles(IEnumerable<TeamProfileOptionViewModel> profiles)
        {
            _usersSubscription.Disposable = null;
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(profiles);
            });

            _propertyIsolationContainer.CurrentSelectionMode =
                SelectionMode.ByTeamProfile;
        }

        /// <summary>
        /// Unlike the other Show methods, this leaves _usersSubscription alone. It runs inside that
        /// subscription's callback, and resetting it would end the feed.
        /// </summary>
        private void ShowUsers(IEnumerable<UserOptionViewModel> user)
        {
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(user);
            });

            _propertyIsolationContainer.CurrentSelectionMode =
                SelectionMode.ByUser;
        }

        /// <summary>
        /// Adds one option per set flag in the fixed order team, profile, user; e.g. ByTeam |
        /// ByUser gives two options. Mode 0 gives an empty list.
        /// </summary>
        private void ShowSelectionOptions(SelectionMode selectionMode)
        {
            var selectionModes = new List<SelectionModeOptionViewModel<SelectionMode>>();
            if (selectionMode.HasFlag(SelectionMode.ByTeam))
            {
                selectionModes.Add(
                    new SelectionModeOptionViewModel<SelectionMode>(
                        "ByTeam",
                        Strings.TeamPickerSelectionModeSelectTeamOptionTitle,
                        SelectionMode.ByTeam));
            }

            if (selectionMode.HasFlag(SelectionMode.ByTeamProfile))
            {
                selectionModes.Add(
                    new SelectionModeOptionViewModel<SelectionMode>(
                        "ByTeamProfile",
                        Strings.TeamPickerSelectionModeSelectByTeamProfileTitle,
                        SelectionMode.ByTeamProfile));
            }

            if (selectionMode.HasFlag(SelectionMode.ByUser))
            {
                selectionModes.Add(
                    new SelectionModeOptionViewModel<SelectionMode>(
                        "ByUser",
                        Strings.TeamPickerSelectionModeSelectByUserOptionTitle,
                        SelectionMode.ByUser));
            }

            ShowSelectionOptions(selectionModes);
        }

        private void ShowSelectionOptions(
            IEnumerable<SelectionModeOptionViewModel<SelectionMode>> selectionModes)
        {
            _usersSubscription.Disposable = null;
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(selectionModes);
            });

            // A null mode marks the mode list screen. Title, SupportsFiltering and FilterText
            // react to it.
            _propertyIsolationContainer.CurrentSelectionMode = null;
        }

        /// <summary>
        /// Generic entries are tested before the plain base type, since every entry is a
        /// SelectionHistory. A user entry shows the teams whose Id is a key in that user's Teams. A
        /// profile entry shows the teams with that profile Id, one per option Id, and a plain entry
        /// reopens its mode.
        /// </summary>
        private void HandleSelectionHistory(SelectionHistory selectionHistory)
        {
            if (selectionHistory is SelectionHistory<UserOptionViewModel> uosh)
            {
                ShowTeams(_teamSourceList.Items
                   .Where(t => uosh.Value.Teams.ContainsKey(t.Team.Id)));
            }
            else if (selectionHistory is SelectionHistory<TeamProfileOptionViewModel> tposh)
            {
                ShowTeams(
                    _teamSourceList.Items
                        .Where(t => t.Team.TeamProfile.Id == tposh.Value.TeamProfile.Id)
                        .DistinctBy(t => t.Id));
            }
            else if (selectionHistory is SelectionHistory sh)
            {
                // Plain entries are created only from a mode option, which always sets
                // SelectionMode.
                TryHandleSelectionMode(sh.SelectionMode.Value);
            }
        }

        private readonly INavigationService _navigationService;
        private readonly IConstantProvider _constantProvider;
        private readonly ITeamPickerViewModelDelegate _teamPickerViewModelDelegate;
        private readonly ISorter<TeamOptionViewModel> _defaultTeamSorter;
        private readonly ISorter<TeamProfileOptionViewModel> _defaultTeamProfileSorter;
        private readonly ISorter<UserOptionViewModel> _defaultUserSorter;
        private readonly TeamPickerOptions _pickerOptions;
        private readonly bool _closeWhenValueSelected;
        private readonly SourceList<TeamOptionViewModel> _teamSourceList;
        private readonly SourceList<IOptionViewModel> _rawItemSourceList;
        private readonly SourceList<IOptionViewModel> _filteredAndSortedItemSourceList;
        private readonly ReadOnlyObservableCollection<IOptionViewModel> _items;
        private readonly ReactiveUI.ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveUI.ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveUI.ReactiveCommand<Unit, Unit> _clearCommand;
        private readonly ReactiveUI.ReactiveCommand<IOptionViewModel, Unit> _selectItemCommand;
        private readonly ISubject<DataInputResult<TeamOptionViewModel>> _actionSubject;
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        /// <summary>
        /// Holds at most one user feed subscription. Assigning a new one disposes the previous one.
        /// </summary>
        private readonly SerialDisposable _usersSubscription = new SerialDisposable();

        /// <summary>
        /// Reactive holder for the current mode and the drill-down stack, observed through
        /// WhenAnyValue and ObserveCount.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public SelectionMode? CurrentSelectionMode { get; set; }

            /// <summary>
            /// The top entry is the screen now shown. An empty stack means the first screen.
            /// </summary>
            public ObservableStack<SelectionHistory> SelectionHistories { get; } =
                new ObservableStack<SelectionHistory>();
        }

        private class SelectionHistory
        {
            public SelectionMode? SelectionMode { get; set; }
        }

        private class SelectionHistory<TValue> : SelectionHistory
        {
            public TValue Value { get; set; }
        }
    }
}

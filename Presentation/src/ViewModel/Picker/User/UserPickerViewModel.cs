/*
 * A view model for a picker that lets the user choose one user, either straight from a list or by
 * drilling down through teams or team profiles. The delegate supplies users; the selected mode or
 * history entry turns them into a raw option list, and a filter-and-sort pipeline copies that list
 * into the bound Items collection. Each drill-down choice is pushed onto a history stack, and Back
 * pops it and replays the previous entry. Picking a user, clearing or cancelling publishes a
 * DataInputResult through ActionObservable, popping the navigation stack first where the options
 * or command call for it.
 */
using Business.Contract.Model.Team;
using Common.Extension;
using Common.Reactive.Extensions;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.Picker.Team;
using ApplicationService.Contract.DataInput;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Sorter;
using Presentation.Extension;
using ApplicationService.Contract.Navigation;
using System.Collections.ObjectModel;
using Common.Collection;
using System.Reactive;
using Presentation.Extension.Entity.Team;
using Presentation.Extension.Entity.User;
using Presentation.Resources.i18n;
using Common.Http.Contract;

namespace Presentation.ViewModel.Picker.User
{
    public class UserPickerViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Immutable settings for one picker instance, built only through From or Default. A
        /// default(UserPickerOptions) skips those parameter defaults and carries false flags, no
        /// selection modes and null sorters.
        /// </summary>
        public struct UserPickerOptions
        {
            private UserPickerOptions(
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
            /// Same as From with every parameter left at its default: close on select, clear
            /// allowed, all three modes offered, default sorters.
            /// </summary>
            public static UserPickerOptions Default()
            {
                return From(true);
            }

            /// <summary>
            /// Null sorters are kept as null here and replaced by the injected default sorters when
            /// the list is sorted in OnFirstActivation.
            /// </summary>
            public static UserPickerOptions From(
                bool closeWhenValueSelected = true,
                bool allowClearAction = true,
                SelectionMode selectionMode = SelectionMode.ByUser | SelectionMode.ByTeam | SelectionMode.ByTeamProfile,
                ISorter<TeamOptionViewModel> teamSorter = null,
                ISorter<TeamProfileOptionViewModel> teamProfileSorter = null,
                ISorter<UserOptionViewModel> userSorter = null)
            {
                return new UserPickerOptions(
                    closeWhenValueSelected,
                    allowClearAction,
                    selectionMode,
                    teamSorter,
                    teamProfileSorter,
                    userSorter);
            }
        }

        /// <summary>
        /// Powers of two, so modes can be combined. For example, ByUser | ByTeam is 3, which
        /// matches no single mode, so the picker first shows a screen for choosing between the two
        /// modes.
        /// </summary>
        [Flags]
        public enum SelectionMode
        {
            ByUser = 1,
            ByTeam = 1 << 1,
            ByTeamProfile = 1 << 2
        }

        private readonly INavigationService _navigationService;
        private readonly IConstantProvider _constantProvider;
        private readonly IUserPickerViewModelDelegate _userPickerViewModelDelegate;
        private readonly ISorter<UserOptionViewModel> _defaultUserSorter;
        private readonly ISorter<TeamOptionViewModel> _defaultTeamSorter;
        private readonly ISorter<TeamProfileOptionViewModel> _defaultTeamProfileSorter;
        /// <summary>
        /// Holds the resolved options, either the caller's or Default(), and is read again for the
        /// initial screen, the sorters and the Clear permission.
        /// </summary>
        private readonly UserPickerOptions _pickerOptions;
        private readonly bool _closeWhenValueSelected;
        /// <summary>
        /// Latest full user set from the delegate. Team and team-profile lists are derived from it,
        /// and it is never shown directly.
        /// </summary>
        private readonly SourceList<UserOptionViewModel> _userSourceList;
        /// <summary>
        /// Options for the current screen before filtering: users, teams, team profiles or mode
        /// choices, replaced as a whole on each screen change.
        /// </summary>
        private readonly SourceList<IOptionViewModel> _rawItemSourceList;
        /// <summary>
        /// Output of the filter-and-sort step in OnFirstActivation; its changes are bound to _items
        /// on the main thread.
        /// </summary>
        private readonly SourceList<IOptionViewModel> _filteredAndSortedItemSourceList;
        private readonly ReadOnlyObservableCollection<IOptionViewModel> _items;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _clearCommand;
        private readonly ReactiveCommand<IOptionViewModel, Unit> _selectItemCommand;
        /// <summary>
        /// BehaviorSubject, so a late subscriber receives the most recent result. Its seed is the
        /// type's default value, and ActionObservable drops nulls, so a null seed is never
        /// delivered.
        /// </summary>
        private readonly ISubject<DataInputResult<UserOptionViewModel>> _actionSubject;
        /// <summary>
        /// Groups the current mode and the history stack in a ReactiveObject so WhenAnyValue and
        /// ObserveCount can watch them.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        public UserPickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IConstantProvider constantProvider,
            IUserPickerViewModelDelegate userPickerViewModelDelegate,
            ISorter<TeamOptionViewModel> defaultTeamSorter,
            ISorter<TeamProfileOptionViewModel> defaultTeamProfileSorter,
            ISorter<UserOptionViewModel> defaultUserSorter,
            UserPickerOptions? options = null)
            : base
            (
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker
            )
        {
            // Every dependency must be non-null. options may be null and then falls back to
            // Default().
            navigationService.AssertNotNull(nameof(navigationService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            userPickerViewModelDelegate.AssertNotNull(nameof(userPickerViewModelDelegate));
            defaultTeamSorter.AssertNotNull(nameof(defaultTeamSorter));
            defaultTeamProfileSorter.AssertNotNull(nameof(defaultTeamProfileSorter));
            defaultUserSorter.AssertNotNull(nameof(defaultUserSorter));

            _navigationService = navigationService;
            _constantProvider = constantProvider;
            _userPickerViewModelDelegate = userPickerViewModelDelegate;
            _defaultTeamSorter = defaultTeamSorter;
            _defaultTeamProfileSorter = defaultTeamProfileSorter;
            _defaultUserSorter = defaultUserSorter;
            _pickerOptions = options ?? UserPickerOptions.Default();
            _closeWhenValueSelected = _pickerOptions.CloseWhenValueSelected;
            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Seeded with the default value; see ActionObservable for how nulls are dropped.
            _actionSubject = new BehaviorSubject<DataInputResult<UserOptionViewModel>>(default(DataInputResult<UserOptionViewModel>));

            _userSourceList = new SourceList<UserOptionViewModel>();
            _rawItemSourceList = new SourceList<IOptionViewModel>();
            _filteredAndSortedItemSourceList = new SourceList<IOptionViewModel>();
            // Binding in the constructor means Items exists before first activation. It stays
            // empty until the pipeline in OnFirstActivation fills the source list.
            _filteredAndSortedItemSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _items)
                .Subscribe()
                .DisposeWith(Disposables);

            // Leaves the picker whatever screen it is on and reports Cancel. The history stack is
            // not touched.
            _cancelCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Back");

                    // The result is emitted only after the pop completes, so subscribers see it
                    // once the picker is off the navigation stack.
                    await _navigationService.PopNavigationStackAsync(false);
                    _actionSubject.OnNext(DataInputResult<UserOptionViewModel>.Cancel);
                })
                .HandleException(this);
            // Can run only while at least one drill-down entry is on the stack (count > 0). When
            // the stack is empty the user is on the initial screen and there is nothing to go back
            // to.
            _backCommand = ReactiveCommand
                .Create(() =>
                {
                    EventTracker.UserEvent("Back");

                    var selectionHistories = _propertyIsolationContainer.SelectionHistories;
                    // The top entry is the screen being left. After popping it, the new top, if
                    // there is one, is replayed to rebuild the previous list; otherwise the picker
                    // returns to its initial screen. The command can only run while the stack holds
                    // at least one entry.
                    selectionHistories.Pop();

                    if (selectionHistories.TryPeek(out var previousHistory))
                    {
                        HandleSelectionHistory(previousHistory);
                    }
                    else
                    {
                        // An empty stack rebuilds the initial screen the same way InitializeItems
                        // does: a single configured mode shows its list, and combined modes show
                        // the mode choices.
                        if (!TryHandleSelectionMode(_pickerOptions.SelectionMode))
                        {
                            ShowSelectionOptions(_pickerOptions.SelectionMode);
                        }
                    }
                },
                _propertyIsolationContainer
                    .SelectionHistories
                    .ObserveCount()
                    .Select(c => c > 0));

            // Enabled only when the options allow clearing and the history stack is empty, that
            // is, on the initial screen. For example, after picking a team, Clear is disabled
            // until Back returns to the top. It closes the picker only if CloseWhenValueSelected
            // is set, then emits Clear.
            _clearCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Clear");

                    if (_closeWhenValueSelected)
                    {
                        await _navigationService.PopNavigationStackAsync(false);
                    }

                    _actionSubject.OnNext(DataInputResult<UserOptionViewModel>.Clear);
                },
                Observable
                .Return(_pickerOptions.AllowClearAction)
                .CombineLatest(_propertyIsolationContainer
                                .SelectionHistories
                                .ObserveCount()
                                .Select(c => c > 0),
                            (allowed, canGoBack) => allowed && !canGoBack))
                .HandleException(this);

            // Handles a tap on any option. A user option ends the pick; a team, team-profile or
            // mode option becomes a new history entry that drives the next screen.
            _selectItemCommand = ReactiveCommand
                .CreateFromTask
                (
                    async (IOptionViewModel vm) =>
                    {
                        // Only a user is a final value. Every other option type leads to another
                        // screen.
                        if (vm is UserOptionViewModel userOptionViewModel)
                        {
                            EventTracker.UserEvent($"Select User {userOptionViewModel.User.ToLogString()}");

                            // With CloseWhenValueSelected off, the picker stays on screen after
                            // emitting Set, and further picks emit further results.
                            if (_closeWhenValueSelected)
                            {
                                await _navigationService.PopNavigationStackAsync(false);
                            }

                            _actionSubject.OnNext(DataInputResult<UserOptionViewModel>.Set(userOptionViewModel));
                        }
                        else
                        {
                            // Each history entry records the mode chosen or implied. Team and
                            // profile entries also keep the chosen option, because
                            // HandleSelectionHistory filters by that option's Id.
                            SelectionHistory selectionHistory = default;
                            switch (vm)
                            {
                                case TeamOptionViewModel teamOptionViewModel:
                                    {
                                        EventTracker.UserEvent($"Select Team {teamOptionViewModel.Team.ToLogString()}");

                                        selectionHistory = new SelectionHistory<TeamOptionViewModel>
                                        {
                                            SelectionMode = SelectionMode.ByTeam,
                                            Value = teamOptionViewModel
                                        };
                                    }
                                    break;
                                case TeamProfileOptionViewModel teamProfileOptionViewModel:
                                    {
                                        EventTracker.UserEvent($"Select Team Profile {teamProfileOptionViewModel.TeamProfile.ToLogString()}");

                                        selectionHistory = new SelectionHistory<TeamProfileOptionViewModel>
                                        {
                                            SelectionMode = SelectionMode.ByTeamProfile,
                                            Value = teamProfileOptionViewModel
                                        };
                                    }
                                    break;
                                // A mode choice stores only the mode, so replaying it falls
                                // through to the default branch of HandleSelectionHistory.
                                case SelectionModeOptionViewModel<SelectionMode> selectionModeOptionViewModel:
                                    {
                                        EventTracker.UserEvent($"Select Mode {selectionModeOptionViewModel.Value}");

                                        selectionHistory = new SelectionHistory
                                        {
                                            SelectionMode = selectionModeOptionViewModel.Value
                                        };
                                    }
                                    break;
                            }

                            // The push happens before the screen is rebuilt, so Back's enabled
                            // state and Clear's disabled state already reflect the new depth.
                            _propertyIsolationContainer.SelectionHistories.Push(selectionHistory);
                            HandleSelectionHistory(selectionHistory);
                        }
                    }
                )
                .HandleException(this);
        }

        #region Properties

        [Reactive] public string Title { get; private set; }
        [Reactive] public bool SupportsFiltering { get; private set; }
        /// <summary>
        /// Settable from outside; no code here reads it.
        /// </summary>
        [Reactive] public bool IsShown { get; set; }
        /// <summary>
        /// Two-way filter input. It is throttled before use and reset to empty on every mode change
        /// in WhenActivated.
        /// </summary>
        [Reactive] public string FilterText { get; set; }

        public ReadOnlyObservableCollection<IOptionViewModel> Items => _items;
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        public ReactiveCommand<Unit, Unit> ClearCommand => _clearCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
        public ReactiveCommand<IOptionViewModel, Unit> SelectItemCommand => _selectItemCommand;
        #endregion

        #region ActionHandler

        /// <summary>
        /// Emits Set, Clear or Cancel results to the code that opened the picker, skipping null
        /// values.
        /// </summary>
        internal IObservable<DataInputResult<UserOptionViewModel>> ActionObservable => _actionSubject
            .Where(x => x != null)
            .AsObservable();
        #endregion

        #region ActivableBaseViewModel

        /// <summary>
        /// Sets up two subscriptions once for the view model's lifetime: user loading and the
        /// filter-and-sort pipeline. Both are disposed with the view model's Disposables rather
        /// than on deactivation.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Each emission replaces the whole user set and rebuilds the current screen, so a
            // refreshed list keeps the user at the same drill-down step.
            _userPickerViewModelDelegate
                .ObserveUsers()
                .Subscribe(
                    users =>
                    {
                        _userSourceList.Edit(l =>
                        {
                            l.Clear();
                            l.Add(users);
                        });
                        // Replays the top history entry against the new users, or shows the
                        // initial screen when the stack is empty.
                        InitializeItems();
                    },
                    ex =>
                    {
                        // Errors are only logged. An Rx error ends the sequence, so no later user
                        // updates arrive after one.
                        Logger.Error(ex);
                    }
                )
                .DisposeWith(Disposables);

            // Recomputes the visible list whenever the raw options or the filter text change.
            // StartWith(string.Empty) gives CombineLatest a filter value at once, so the first raw
            // list shows without waiting for typing. The throttle delays typed text by the
            // configured span, and DistinctUntilChanged skips repeats.
            _rawItemSourceList
                .Connect()
                .ToCollection()
                .CombineLatest
                (
                    this
                        .WhenAnyValue(x => x.FilterText)
                        .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                        .StartWith(string.Empty)
                        .DistinctUntilChanged(),
                    (items, filterText) => new
                    {
                        Items = items,
                        FilterText = filterText
                    }
                )
                .Subscribe(x =>
                {
                    // The first item decides which sorter applies, since each screen holds options
                    // of a single kind.
                    var firstItem = x.Items.FirstOrDefault();

                    // An empty or null filter keeps everything. Otherwise the match is a
                    // case-insensitive substring: "an" keeps "Anna" and "Dan", and an option with
                    // null Text is dropped.
                    var filteringPredicate = string.IsNullOrEmpty(x.FilterText) ?
                        new Func<IOptionViewModel, bool>
                        (
                            _ => true
                        ) :
                        new Func<IOptionViewModel, bool>
                        (
                            o => o.Text?.Contains(x.FilterText, StringComparison.InvariantCultureIgnoreCase) ?? false
                        );

                    // Mode-choice options match none of the branches below, so they pass through
                    // unfiltered and in their built order. SupportsFiltering is false on that
                    // screen.
                    IEnumerable<IOptionViewModel> items = x.Items;

                    // Each branch uses the sorter from the options if one was given, else the
                    // injected default, and sorts only the options that pass the filter.
                    if (firstItem is UserOptionViewModel)
                    {
                        var sorter = _pickerOptions.UserSorter ?? _defaultUserSorter;

                        items = sorter
                            .Sort(items
                                    .Where(i => i is UserOptionViewModel)
                                    .Cast<UserOptionViewModel>()
                                    .Where(i => filteringPredicate(i)));
                    }
                    else if (firstItem is TeamOptionViewModel)
                    {
                        var sorter = _pickerOptions.TeamSorter ?? _defaultTeamSorter;

                        items = sorter
                            .Sort(items
                                    .Where(i => i is TeamOptionViewModel)
                                    .Cast<TeamOptionViewModel>()
                                    .Where(i => filteringPredicate(i)));
                    }
                    else if (firstItem is TeamProfileOptionViewModel)
                    {
                        var sorter = _pickerOptions.TeamProfileSorter ?? _defaultTeamProfileSorter;

                        items = sorter
                            .Sort(items
                                    .Where(i => i is TeamProfileOptionViewModel)
                                    .Cast<TeamProfileOptionViewModel>()
                                    .Where(i => filteringPredicate(i)));
                    }

                    // Replaces the output list in one edit, so the bound Items receive a single
                    // change set.
                    _filteredAndSortedItemSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.Add(items);
                    });
                })
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Ties Title, SupportsFiltering and FilterText to the current mode for as long as the view
        /// is active; the bindings are disposed on deactivation.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // A null mode, meaning the mode-choice screen, gets the generic picker title.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.CurrentSelectionMode)
                .Select(m =>
                {
                    if (m == SelectionMode.ByUser)
                    {
                        return Strings.UserPickerSelectionModeSelectUserTitle;
                    }
                    else if (m == SelectionMode.ByTeam)
                    {
                        return Strings.UserPickerSelectionModeSelectByTeamTitle;
                    }
                    else if (m == SelectionMode.ByTeamProfile)
                    {
                        return Strings.UserPickerSelectionModeSelectByTeamProfileTitle;
                    }
                    else
                    {
                        return Strings.UserPickerTitle;
                    }
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            // Filtering is offered on every list of users, teams or profiles, but not on the
            // mode-choice screen.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.CurrentSelectionMode)
                .Select(m => m.HasValue)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.SupportsFiltering)
                .DisposeWith(disposables);

            // Clears the filter each time the mode is reported, so text typed for one list does
            // not carry into the next screen.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.CurrentSelectionMode)
                .Select(_ => string.Empty)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FilterText)
                .DisposeWith(disposables);
        }
        #endregion

        #region UserPicker

        /// <summary>
        /// Rebuilds the screen for the current state. Called on each user update, so the top
        /// history entry must be replayable against a new user set.
        /// </summary>
        private void InitializeItems()
        {
            if (_propertyIsolationContainer.SelectionHistories.TryPeek(out var latestSelectionHistory))
            {
                HandleSelectionHistory(latestSelectionHistory);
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
        /// Shows a list only when the value is exactly one mode. Combined flags or zero return
        /// false, and the caller then shows the mode choices instead.
        /// </summary>
        private bool TryHandleSelectionMode(SelectionMode selectionMode)
        {
            if (selectionMode == SelectionMode.ByUser)
            {
                ShowUsers(_userSourceList.Items);

                return true;
            }
            else if (selectionMode == SelectionMode.ByTeam)
            {
                // Teams come from every user's team dictionary, deduplicated by team Id. For
                // example, two users both in team 5 give one team 5 option.
                var teams = _userSourceList.Items
                    .SelectMany(u => u.Teams.Values)
                    .DistinctBy(t => t.Id)
                    .Select(t => new TeamOptionViewModel(t));

                ShowTeams(teams.ToList());

                return true;
            }
            else if (selectionMode == SelectionMode.ByTeamProfile)
            {
                // Profiles are taken from each team and deduplicated by profile Id. Several teams
                // sharing one profile yield one option.
                var teamProfiles = _userSourceList.Items
                    .SelectMany(u => u.Teams.Values)
                    .Select(t => t.TeamProfile)
                    .DistinctBy(p => p.Id)
                    .Select(t => new TeamProfileOptionViewModel(t));

                ShowTeamProfiles(teamProfiles.ToList());

                return true;
            }

            // Reached for zero or any combination of flags.
            return false;
        }

        /// <summary>
        /// Each Show method replaces the raw options and then records the mode, which drives the
        /// title, the filtering flag and the filter reset. ShowTeams and ShowTeamProfiles follow
        /// the same pattern.
        /// </summary>
        private void ShowUsers(IEnumerable<UserOptionViewModel> users)
        {
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(users);
            });

            _propertyIsolationContainer.CurrentSelectionMode = SelectionMode.ByUser;
        }

        private void ShowTeams(IEnumerable<TeamOptionViewModel> teams)
        {
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(teams);
            });

            _propertyIsolationContainer.CurrentSelectionMode = SelectionMode.ByTeam;
        }

        private void ShowTeamProfiles(IEnumerable<TeamProfileOptionViewModel> profiles)
        {
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(profiles);
            });

            _propertyIsolationContainer.CurrentSelectionMode = SelectionMode.ByTeamProfile;
        }

        /// <summary>
        /// Builds one option per flag set, in the fixed order user, team, team profile. With the
        /// default options (value 7) all three appear; with ByTeam | ByTeamProfile only the last
        /// two appear.
        /// </summary>
        private void ShowSelectionOptions(SelectionMode selectionMode)
        {
            var selectionModes = new List<SelectionModeOptionViewModel<SelectionMode>>();

            if (selectionMode.HasFlag(SelectionMode.ByUser))
            {
                selectionModes.Add(new SelectionModeOptionViewModel<SelectionMode>
                (
                    nameof(SelectionMode.ByUser),
                    Strings.UserPickerSelectionModeSelectUserOptionTitle,
                    SelectionMode.ByUser
                ));
            }

            if (selectionMode.HasFlag(SelectionMode.ByTeam))
            {
                selectionModes.Add(new SelectionModeOptionViewModel<SelectionMode>
                (
                    nameof(SelectionMode.ByTeam),
                    Strings.UserPickerSelectionModeSelectByTeamOptionTitle,
                    SelectionMode.ByTeam
                ));
            }

            if (selectionMode.HasFlag(SelectionMode.ByTeamProfile))
            {
                selectionModes.Add(new SelectionModeOptionViewModel<SelectionMode>
                (
                    nameof(SelectionMode.ByTeamProfile),
                    Strings.UserPickerSelectionModeSelectByTeamProfileTitle,
                    SelectionMode.ByTeamProfile
                ));
            }

            ShowSelectionOptions(selectionModes);
        }

        /// <summary>
        /// Setting the mode to null marks the mode-choice screen: the generic title, and no
        /// filtering.
        /// </summary>
        private void ShowSelectionOptions(IEnumerable<SelectionModeOptionViewModel<SelectionMode>> selectionModes)
        {
            _rawItemSourceList.Edit(l =>
            {
                l.Clear();
                l.Add(selectionModes);
            });

            // default of SelectionMode? is null, not ByUser.
            _propertyIsolationContainer.CurrentSelectionMode = default;
        }

        /// <summary>
        /// Turns a history entry into the screen it stands for. Team entries lead to that team's
        /// users, profile entries to that profile's teams, and plain mode entries to that mode's
        /// full list.
        /// </summary>
        private void HandleSelectionHistory(SelectionHistory selectionHistory)
        {
            switch (selectionHistory)
            {
                // Keeps users whose Teams dictionary has the chosen team's Id as a key.
                case SelectionHistory<TeamOptionViewModel> tosh:
                    {
                        var items = _userSourceList
                            .Items
                            .Where(u => u.Teams.ContainsKey(tosh.Value.Team.Id));
                        ShowUsers(items);
                    }
                    break;
                // Keeps teams whose profile Id matches the chosen profile, deduplicated by team
                // Id, so a profile leads to a team list and then to users.
                case SelectionHistory<TeamProfileOptionViewModel> tposh:
                    {
                        var items = _userSourceList
                            .Items
                            .SelectMany(u => u.Teams.Values)
                            .Where(t => t.TeamProfile.Id == tposh.Value.TeamProfile.Id)
                            .DistinctBy(t => t.Id)
                            .Select(t => new TeamOptionViewModel(t));
                        ShowTeams(items);
                    }
                    break;
                // Plain mode entries always carry a mode. A null entry is ignored and leaves the
                // current screen as it is.
                default:
                    if (selectionHistory is not null)
                    {
                        _ = TryHandleSelectionMode(selectionHistory.SelectionMode.Value);
                    }
                    break;
            }
        }
        #endregion

        #region Reactive Containers

        /// <summary>
        /// The mode is nullable: null means the mode-choice screen is shown. The stack holds one
        /// entry per drill-down step, with the newest on top.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public SelectionMode? CurrentSelectionMode { get; set; }
            /// <summary>
            /// Observed through ObserveCount to enable Back and disable Clear.
            /// </summary>
            public ObservableStack<SelectionHistory> SelectionHistories { get; } = new ObservableStack<SelectionHistory>();
        }
        #endregion
        #region Navigation History

        /// <summary>
        /// One drill-down step. The base type records a chosen mode only.
        /// </summary>
        private class SelectionHistory
        {
            public SelectionMode? SelectionMode { get; set; }
        }
        /// <summary>
        /// Adds the option the user picked, which HandleSelectionHistory reads to filter the next
        /// list.
        /// </summary>
        private class SelectionHistory<TValue> : SelectionHistory
        {
            public TValue Value { get; set; }
        }
        #endregion
    }
}

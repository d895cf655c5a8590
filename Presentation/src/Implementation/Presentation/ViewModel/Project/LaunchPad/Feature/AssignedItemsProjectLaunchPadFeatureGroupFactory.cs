/*
 * Builds the project launch pad's "assigned items" group from two counts of open issues and
 * processes: those assigned to the logged-in user within the selected team, and those assigned to
 * that team. Both counts are recomputed whenever the user manager's SelectedTeam changes, through
 * two search pipelines joined with CombineLatest and turned into at most one grid group with up to
 * two items. Tapping an item reruns the matching filters, groups the hits by subcategory, and
 * either opens a finder directly or shows a subcategory picker that refreshes after each finder
 * closes. Finders are built through injected factories and receive a callback that pre-enables
 * their filters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Extension;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Extension.Entity.Category;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;
namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    /// <summary>
    /// Feature group factory whose counts and commands both use the same four filter builder
    /// methods, so the number shown on an item matches what its finder lists.
    /// </summary>
    public class AssignedItemsProjectLaunchPadFeatureGroupFactory : BaseProjectLaunchPadFeatureGroupFactory
    {
        #region Constants

        /// <summary>
        /// Ids matched against FilterViewModel.Id inside the init-filters callbacks; a finder that
        /// exposes no filter with one of these ids is left unchanged for it.
        /// </summary>
        private const string _assignedToMeFilterId = "assignedToMe";
        private const string _assignedToMyTeamFilterId = "assignedToMyTeam";
        private const string _hideClosedItemFilterId = "hideClosedItem";

        #endregion

        #region Declarations

        private readonly global::Presentation.Contract.Manager.IUserManager _userManager;
        private readonly global::Business.Contract.Service.Issue.IIssueSearchService _issueSearchService;
        /// <summary>
        /// Invoked by every Get...FilterBuilder method, so each query starts from a new builder
        /// instead of adding filters to a shared one.
        /// </summary>
        private readonly Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Issue.IIssue>> _issueFilterBuilderFactory;
        private readonly global::Business.Contract.Service.Process.IProcessSearchService _processSearchService;
        private readonly Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> _processFilterBuilderFactory;
        /// <summary>
        /// Receives the live, main-thread-bound subcategory collection, so the picker shows
        /// refreshed counts without being recreated.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> _subcategoryPickerViewModelFactory;
        /// <summary>
        /// Both finder factories get the options for one subcategory plus the callback that enables
        /// the preset filters on the finder's filter list.
        /// </summary>
        private readonly Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, IssueFinderViewModel> _issueFinderViewModelFactory;
        private readonly Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, ProcessFinderViewModel> _processFinderViewModelFactory;

        #endregion

        #region Constructors

        /// <summary>
        /// Checks each dependency with AssertNotNull before storing it; logger, scheduler, event
        /// tracker and navigation come back through the base class as Logger, SchedulerProvider,
        /// EventTracker and NavigationService.
        /// </summary>
        public AssignedItemsProjectLaunchPadFeatureGroupFactory(global::Common.Contract.Logger.ILogger logger, global::Common.Reactive.Contract.Provider.ISchedulerProvider schedulerProvider, global::Presentation.Contract.EventTracking.IEventTracker eventTracker, global::ApplicationService.Contract.Navigation.INavigationService navigationService, Func<string, global::Presentation.Contract.Icon.IFontBasedIcon, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureGroupDisplayType?, FeatureGroupViewModel> featureGroupViewModelFactory, Func<string, global::Presentation.Contract.Icon.IFontBasedIcon, IObservable<int?>, int?, ReactiveCommand<Unit, Unit>, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureItemViewModel> featureItemViewModelFactory, global::Presentation.Contract.Manager.IUserManager userManager, global::Business.Contract.Service.Issue.IIssueSearchService issueSearchService, Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Issue.IIssue>> issueFilterBuilderFactory, global::Business.Contract.Service.Process.IProcessSearchService processSearchService, Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> processFilterBuilderFactory, Func<ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> subcategoryPickerViewModelFactory, Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, IssueFinderViewModel> issueFinderViewModelFactory, Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, ProcessFinderViewModel> processFinderViewModelFactory) : base(logger, schedulerProvider, eventTracker, navigationService, featureGroupViewModelFactory, featureItemViewModelFactory)
        {
            userManager.AssertNotNull(nameof(userManager));
            issueSearchService.AssertNotNull(nameof(issueSearchService));
            issueFilterBuilderFactory.AssertNotNull(nameof(issueFilterBuilderFactory));
            processSearchService.AssertNotNull(nameof(processSearchService));
            processFilterBuilderFactory.AssertNotNull(nameof(processFilterBuilderFactory));
            subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));
            issueFinderViewModelFactory.AssertNotNull(nameof(issueFinderViewModelFactory));
            processFinderViewModelFactory.AssertNotNull(nameof(processFinderViewModelFactory));

            _userManager = userManager;
            _issueSearchService = issueSearchService;
            _issueFilterBuilderFactory = issueFilterBuilderFactory;
            _processSearchService = processSearchService;
            _processFilterBuilderFactory = processFilterBuilderFactory;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;

            _issueFinderViewModelFactory = issueFinderViewModelFactory;
            _processFinderViewModelFactory = processFinderViewModelFactory;
        }

        #endregion

        #region Abstract implementation

        #region BaseProjectLaunchPadFeatureGroupFactory

        /// <summary>
        /// See <see cref="BaseProjectLaunchPadFeatureGroupFactory.CreateObservableFeatureGroups"/>.
        /// </summary>
        public override IObservable<IEnumerable<FeatureGroupViewModel>> CreateObservableFeatureGroups(global::Business.Contract.Model.User.IUser user, global::Business.Contract.Model.Project.IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            // With no suspension signal a single false is used, so the count pipeline is
            // subscribed once and never paused.
            observationCanBeSuspended ??= Observable.Return(false);

            // Defer postpones the searches until something subscribes; StartWith then emits an
            // empty group list at once, so the launch pad has a value before any search finishes.
            return Observable
                .Defer(() =>
                {
                    return observationCanBeSuspended
                        .Select(canSuspend =>
                        {
                            // A true value makes Switch drop the running count pipeline and move
                            // to Never: no searches run and the last emitted groups stay visible
                            // until a later false subscribes again and recomputes.
                            if (canSuspend)
                            {
                                return Observable.Never<IEnumerable<FeatureGroupViewModel>>();
                            }

                            // CombineLatest waits until both sides have emitted once, then
                            // rebuilds the groups on every new value from either side; e.g. me = 3
                            // and (team, 5) yield one group with two items.
                            return
                                ObserveAssignedToMe()
                                .DistinctUntilChanged()
                                .CombineLatest(
                                    ObserveAssignedToMyTeam().DistinctUntilChanged()
                                )
                                .Select(x =>
                                {
                                    (int assignedToMeItemCount, (global::Business.Contract.Model.Team.ITeam? myTeam, int assignedToMyTeamItemCount)) = x;

                                    return BuildFeatureGroupViewModel(assignedToMeItemCount, (myTeam, assignedToMyTeamItemCount));
                                });
                        })
                        .Switch();
                })
                .StartWith(
                    Enumerable.Empty<FeatureGroupViewModel>()
                )
                .DistinctUntilChanged((IEnumerable<FeatureGroupViewModel> groups) => groups, LambdaEqualityComparer.Create<IEnumerable<FeatureGroupViewModel>>(
                    (IEnumerable<FeatureGroupViewModel> groupX, IEnumerable<FeatureGroupViewModel> groupY) =>
                    {
                        // Two consecutive emissions count as equal when they have the same length
                        // and pairwise equal groups by the simple comparers, so an empty start
                        // followed by an all-zero result emits only once.
                        return groupX.SequenceEqual(
                            groupY,
                            new SimpleFeatureGroupViewModelEqualityComparer(
                                new SimpleBaseFeatureItemViewModelEqualityComparer()
                            )
                        );
                    }, 
                    null
                ));
        }

        #endregion

        #region FeatureGroup Generation

        /// <summary>
        /// Emits one count per SelectedTeam value (WhenAnyValue also emits the current value on
        /// subscription); Switch drops a search still running for a team that is no longer
        /// selected.
        /// </summary>
        private IObservable<int> ObserveAssignedToMe()
        {
            return Observable
                .Switch(
                    _userManager
                    .WhenAnyValue(x => x.SelectedTeam)
                    .Select(myTeam =>
                    {
                        if (myTeam == null)
                        {
                            // Without a selected team no search runs and the count is 0, which
                            // hides the "me" item.
                            return Observable.Return(0);
                        }

                        // The issue search runs first and the process search after it, both off
                        // the subscribing thread; e.g. 2 issues plus 1 process give 3. A failed
                        // search faults the task, which ToObservable turns into OnError.
                        return Task
                        .Run(async () =>
                        {
                            ISearchWithFieldFilterBuilder<IIssue> issueFilterBuilder = GetAssignedToMeIssueFilterBuilder(myTeam);

                            IReadOnlyList<IIssueAggregate> issuesAssignedToMe = await _issueSearchService.SearchIssuesAsync(
                                issueFilterBuilder.Build()
                            );

                            ISearchWithFieldFilterBuilder<IProcess> processFilterBuilder = GetAssignedToMeProcessFilterBuilder(myTeam);

                            IReadOnlyList<IProcessAggregate> processesAssignedToMe = await _processSearchService.SearchProcessesAsync(
                                processFilterBuilder.Build()
                            );
                            return issuesAssignedToMe.Count + processesAssignedToMe.Count;
                        })
                        .ToObservable();
                    })
                );
        }

        /// <summary>
        /// Same flow as ObserveAssignedToMe, but pairs the count with the team it was computed for.
        /// </summary>
        private IObservable<(ITeam? team, int count)> ObserveAssignedToMyTeam()
        {
            return Observable
                .Switch(
                    _userManager
                    .WhenAnyValue(x => x.SelectedTeam)
                    .Select(myTeam =>
                    {
                        if (myTeam == null)
                        {
                            // A null team gives (null, 0), which hides the team item and gives the
                            // title no name.
                            return Observable.Return((null as ITeam, 0));
                        }

                        return Task
                            .Run(async () =>
                            {
                                ISearchWithFieldFilterBuilder<IIssue> issueFilterBuilder = GetAssignedToMyTeamIssueFilterBuilder(myTeam);

                                IReadOnlyList<IIssueAggregate> issuesAssignedToMyTeam = await _issueSearchService.SearchIssuesAsync(
                                    issueFilterBuilder.Build()
                                );

                                ISearchWithFieldFilterBuilder<IProcess> processFilterBuilder = GetAssignedToMyTeamProcessFilterBuilder(myTeam);

                                IReadOnlyList<IProcessAggregate> processesAssignedToMyTeam = await _processSearchService.SearchProcessesAsync(
                                    processFilterBuilder.Build()
                                );

                                int count = issuesAssignedToMyTeam.Count + processesAssignedToMyTeam.Count;
                                // The team travels with the count so the item title shows that
                                // team's name and its command builds filters for that same team.
                                return (myTeam, count);
                            })
                        .ToObservable();
                    })
                );
        }

        /// <summary>
        /// Matches issues whose assignee belongs to the given team and lists the logged-in user
        /// among its user ids, and whose status is not terminal. The null checks stop assignees
        /// without a team or a user list from matching. The user id is read on every call.
        /// </summary>
        private ISearchWithFieldFilterBuilder<IIssue> GetAssignedToMeIssueFilterBuilder(ITeam myTeam)
        {
            string myUserId = _userManager.LoggedInUser.Id;
            string myTeamId = myTeam.Id;

            ISearchWithFieldFilterBuilder<IIssue> issueFilterBuilder = _issueFilterBuilderFactory.Invoke();
            issueFilterBuilder
                .AddLinkedEntityAttributeFilter<IVirtualAssignee<IIssue>>(
                    a => a.Team != null && a.Team.Id == myTeamId && a.UserIds != null && a.UserIds.Contains(myUserId)
                )
                .AddLinkedEntityAttributeFilter<IIssueStatus>(s => s.IsTerminal == false);

            return issueFilterBuilder;
        }

        /// <summary>
        /// Process counterpart of the issue filter above; here the assignee is typed on IForm and
        /// the status is the process virtual status.
        /// </summary>
        private ISearchWithFieldFilterBuilder<IProcess> GetAssignedToMeProcessFilterBuilder(ITeam myTeam)
        {
            string myUserId = _userManager.LoggedInUser.Id;
            string myTeamId = myTeam.Id;

            ISearchWithFieldFilterBuilder<IProcess> processFilterBuilder = _processFilterBuilderFactory.Invoke();
            processFilterBuilder
                .AddLinkedEntityAttributeFilter<IVirtualAssignee<IForm>>(
                    a => a.Team != null && a.Team.Id == myTeamId && a.UserIds != null && a.UserIds.Contains(myUserId)
                )
                .AddLinkedEntityAttributeFilter<IProcessVirtualStatus>(s => s.IsTerminal == false);

            return processFilterBuilder;
        }

        /// <summary>
        /// Only the assignee's team is checked, so every item that matches the "me" filter for this
        /// team also matches this one and is counted here too.
        /// </summary>
        private ISearchWithFieldFilterBuilder<IIssue> GetAssignedToMyTeamIssueFilterBuilder(ITeam myTeam)
        {
            string myTeamId = myTeam.Id;

            ISearchWithFieldFilterBuilder<IIssue> issueFilterBuilder = _issueFilterBuilderFactory.Invoke();
            issueFilterBuilder
                .AddLinkedEntityAttributeFilter<IVirtualAssignee<IIssue>>(
                    a => a.Team != null && a.Team.Id == myTeamId
                )
                .AddLinkedEntityAttributeFilter<IIssueStatus>(s => s.IsTerminal == false);

            return issueFilterBuilder;
        }

        /// <summary>
        /// Process counterpart of the team issue filter: team match plus non-terminal status.
        /// </summary>
        private ISearchWithFieldFilterBuilder<IProcess> GetAssignedToMyTeamProcessFilterBuilder(ITeam myTeam)
        {
            string myTeamId = myTeam.Id;

            ISearchWithFieldFilterBuilder<IProcess> processFilterBuilder = _processFilterBuilderFactory.Invoke();
            processFilterBuilder
                .AddLinkedEntityAttributeFilter<IVirtualAssignee<IForm>>(
                    a => a.Team != null && a.Team.Id == myTeamId
                )
                .AddLinkedEntityAttributeFilter<IProcessVirtualStatus>(s => s.IsTerminal == false);

            return processFilterBuilder;
        }

        /// <summary>
        /// Turns the two counts into the group list: nothing when both are zero, otherwise one
        /// group holding an item for each positive count; e.g. me = 0 and team = 4 give a group
        /// with only the team item.
        /// </summary>
        private IEnumerable<FeatureGroupViewModel> BuildFeatureGroupViewModel(int assignedToMeItemCount, (ITeam? team, int count) assignedToMyTeamTuple)
        {
            (ITeam? myTeam, int assignedToMyTeamItemCount) = assignedToMyTeamTuple;

            if (assignedToMeItemCount == 0 && assignedToMyTeamItemCount == 0)
            {
                return Enumerable.Empty<FeatureGroupViewModel>();
            }

            // Filled below, then wrapped read-only for the group view model.
            ObservableCollection<BaseFeatureItemViewModel> itemViewModels = new();

            if (assignedToMeItemCount > 0)
            {
                // The command lambda calls the filter builder methods on each run, so every tap
                // starts from new builders for the team carried in the team tuple.
                BaseFeatureItemViewModel itemViewModel = CreateFeatureItem(
                    Strings.ProjectLaunchPadFeatureAssignedToMeTitle,
                    MaterialIconsHelper.FromCode("person"),
                    ReactiveCommand.CreateFromTask(
                        () => ShowAssignedItemsAsync(
                            Strings.ProjectLaunchPadFeatureAssignedToMePickerTitle,
                            GetAssignedToMeIssueFilterBuilder(myTeam),
                            GetAssignedToMeProcessFilterBuilder(myTeam),
                            (IEnumerable<FilterViewModel> filters) =>
                            {
                                // Opening from the "me" item enables the "me", team and
                                // hide-closed filters.
                                FilterViewModel? assignedToMeFilter = filters.FirstOrDefault(f => f.Id == _assignedToMeFilterId);
                                if (assignedToMeFilter != null)
                                {
                                    assignedToMeFilter.IsEnabled = true;
                                }

                                FilterViewModel? assignedToMyTeamFilter = filters.FirstOrDefault(f => f.Id == _assignedToMyTeamFilterId);
                                if (assignedToMyTeamFilter != null)
                                {
                                    assignedToMyTeamFilter.IsEnabled = true;
                                }

                                FilterViewModel? hideClosedItemFilter = filters.FirstOrDefault(f => f.Id == _hideClosedItemFilterId);
                                if (hideClosedItemFilter != null)
                                {
                                    hideClosedItemFilter.IsEnabled = true;
                                }
                            }
                        )
                    ),
                    assignedToMeItemCount
                );

                itemViewModels.Add(itemViewModel);
            }

            if (assignedToMyTeamItemCount > 0)
            {
                // A null team formats as an empty name in the title.
                BaseFeatureItemViewModel itemViewModel = CreateFeatureItem(
                    string.Format(Strings.ProjectLaunchPadFeatureAssignedToMyTeamTitle, myTeam?.Name),
                    MaterialIconsHelper.FromCode("group"),
                    ReactiveCommand.CreateFromTask(
                        () => ShowAssignedItemsAsync(
                            string.Format(Strings.ProjectLaunchPadFeatureAssignedToMyTeamPickerTitle, myTeam?.Name),
                            GetAssignedToMyTeamIssueFilterBuilder(myTeam),
                            GetAssignedToMyTeamProcessFilterBuilder(myTeam),
                             (IEnumerable<FilterViewModel> filters) =>
                             {
                                 // Opening from the team item enables only the team and
                                 // hide-closed filters and leaves the "me" filter as it is.
                                 FilterViewModel? assignedToMyTeamFilter = filters.FirstOrDefault(f => f.Id == _assignedToMyTeamFilterId);
                                 if (assignedToMyTeamFilter != null)
                                 {
                                     assignedToMyTeamFilter.IsEnabled = true;
                                 }

                                 FilterViewModel? hideClosedItemFilter = filters.FirstOrDefault(f => f.Id == _hideClosedItemFilterId);
                                 if (hideClosedItemFilter != null)
                                 {
                                     hideClosedItemFilter.IsEnabled = true;
                                 }
                             }
                        )
                    ),
                    assignedToMyTeamItemCount
                );

                itemViewModels.Add(itemViewModel);
            }
            // Always one group, shown as a grid, holding the one or two items added above.
            FeatureGroupViewModel viewModel = CreateFeatureGroup(Strings.ProjectLaunchPadFeatureGroupAssignedItemsTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"), new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(itemViewModels), FeatureGroupDisplayType.Grid);

            return new FeatureGroupViewModel[] { viewModel };
        }

        #endregion

        #region End-user action launched from cell

        /// <summary>
        /// Searches with the given builders and shows the hits by subcategory. The returned task
        /// completes only once the single finder is closed, or once the picker reports an action
        /// other than Set.
        /// </summary>
        private async Task ShowAssignedItemsAsync(string pickerTitle, ISearchWithFieldFilterBuilder<IIssue> issueSearchFilterBuilder, ISearchWithFieldFilterBuilder<IProcess> processSearchFilterBuilder, Action<IEnumerable<FilterViewModel>> initFilters)
        {
            // Recorded before any search runs, on every tap.
            EventTracker.UserEvent("Searching Items with provided filters");

            // This first search decides between the direct finder and the picker and also seeds
            // the picker's list.
            IEnumerable<SubcategoryPickerViewModel.SubcategoryWrapper> subcategories = await SearchItemsAndExtractSubcategoriesAsync(issueSearchFilterBuilder, processSearchFilterBuilder);
            int subcategoriesCount = subcategories.Count();

            // Directly show the result if only 1 item exist
            if (subcategoriesCount == 1)
            {
                // Returns once that finder has been popped. Zero subcategories do not take this
                // branch; they reach the picker with an empty list.
                await ShowFinderAsync(subcategories.First().Subcategory, initFilters);
                return;
            }

            // Show Action Picker
            using (CompositeDisposable disposables = new())
            {
                // Each OnNext reruns the search. StartWith(Unit.Default) runs one at once, Switch
                // keeps only the newest search, and StartWith(subcategories) fills the list with
                // the first result before any rerun finishes.
                Subject<Unit> redoQuerySubject = new();

                // The comparer keys wrappers on subcategory id plus count, so "A_3" and "A_2"
                // differ and a changed count counts as a different entry.
                _ = redoQuerySubject
                    .StartWith(Unit.Default)
                    .Select(_ => SearchItemsAndExtractSubcategoriesAsync(issueSearchFilterBuilder, processSearchFilterBuilder))
                    .Switch()
                    .StartWith(subcategories)
                    .BindToSourceList(out SourceList<SubcategoryPickerViewModel.SubcategoryWrapper> itemsSource, true, LambdaEqualityComparer.Create((SubcategoryPickerViewModel.SubcategoryWrapper w) => $"{w.Subcategory.Id}_{w.Count}"))
                    .Subscribe()
                    .DisposeWith(disposables);

                // Moves source list changes onto the main thread before binding them to the
                // read-only collection the picker displays.
                _ = itemsSource.Connect()
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Bind(out ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper> subcategoryItems)
                    .Subscribe()
                    .DisposeWith(disposables);

                // closeWhenValueSelected is false, so the picker stays open and the user can open
                // several finders one after another; the picker is disposed with the other
                // subscriptions when the using block ends.
                SubcategoryPickerViewModel pickerViewModel = _subcategoryPickerViewModelFactory
                    .Invoke(
                        subcategoryItems,
                        SubcategoryPickerViewModel.SubcategoryPickerOptions.From(closeWhenValueSelected: false, pickerTitle, null)
                    ).DisposeWith(disposables);

                // Completed only by TrySetCanceled when the picker reports an action other than
                // Set. Until then the method stays in the using block, so the picker and its
                // subscriptions stay alive.
                TaskCompletionSource<object?> tcs = new();
                await NavigationService.PresentModalAsync(pickerViewModel);

                // On Set, opens the finder for the chosen subcategory and waits until it is
                // popped, then triggers a new search so the picker counts reflect changes made in
                // the finder.
                _ = pickerViewModel.ActionObservable.Subscribe(async result =>
                {
                    if (result.Action is not DataInputResultAction.Set)
                    {
                        tcs.TrySetCanceled();
                        return;
                    }

                    global::Business.Contract.Model.Category.ISubcategory subcategory = result.Value;
                    await ShowFinderAsync(subcategory, initFilters);

                    redoQuerySubject.OnNext(Unit.Default);
                });

                try
                {
                    // Cancelling the source ends this await with OperationCanceledException; once
                    // it is caught, the using block disposes the subscriptions and the picker.
                    await tcs.Task;
                }
                catch (OperationCanceledException)
                {
                    // Do nothing
                }
            }
        }

        /// <summary>
        /// Runs the issue search, then the process search, and counts hits per subcategory by Id,
        /// taking each hit's subcategory from its template. E.g. 2 issues in A, 1 issue and 1
        /// process in B give [A:2, B:2], in order of first appearance.
        /// </summary>
        private async Task<IEnumerable<SubcategoryPickerViewModel.SubcategoryWrapper>> SearchItemsAndExtractSubcategoriesAsync(ISearchWithFieldFilterBuilder<IIssue> issueSearchFilterBuilder, ISearchWithFieldFilterBuilder<IProcess> processSearchFilterBuilder)
        {
            IReadOnlyList<IIssueAggregate> issueResult = await _issueSearchService.SearchIssuesAsync(
                issueSearchFilterBuilder.Build()
            );

            IReadOnlyList<IProcessAggregate> processResult = await _processSearchService.SearchProcessesAsync(
                processSearchFilterBuilder.Build()
            );

            if (!issueResult.Any() && !processResult.Any())
            {
                return Enumerable.Empty<SubcategoryPickerViewModel.SubcategoryWrapper>();
            }

            return
                issueResult.Select(agg => agg.Issue.IssueTemplate.Subcategory)
                .Concat(processResult.Select(agg => agg.Process.ProcessTemplate.Subcategory))
                .GroupBy(
                    (global::Business.Contract.Model.Category.ISubcategory p) => p,
                    LambdaEqualityComparer.Create((global::Business.Contract.Model.Category.ISubcategory s) => s.Id)
                )
                .Select(g => new SubcategoryPickerViewModel.SubcategoryWrapper(g.Key, g.Count()))
                .ToList();
        }

        /// <summary>
        /// Picks the finder factory from the subcategory type and throws for any type other than
        /// Issue or Process. Completes only after that finder has been presented and then popped.
        /// </summary>
        private async Task ShowFinderAsync(global::Business.Contract.Model.Category.ISubcategory subcategory, Action<IEnumerable<FilterViewModel>> initFilters)
        {
            Logger.Debug($"Showing results for {subcategory.ToLogString()}");

            INavigableViewModel finderViewModel = subcategory.SubcategoryType switch
            {
                global::Business.Contract.Model.Category.SubcategoryType.Issue
                    => _issueFinderViewModelFactory.Invoke(FinderOptions.From(subcategory), initFilters),
                global::Business.Contract.Model.Category.SubcategoryType.Process
                    => _processFinderViewModelFactory.Invoke(FinderOptions.From(subcategory), initFilters),
                _ => throw new Exception($"Unsuported Subcategory type {subcategory.SubcategoryType}")
            };

            // ToTask subscribes right away, so the Popped event is already being watched when the
            // modal is presented. The == on the interface compares references, so only this
            // finder's pop ends the wait. A weak target that has already been collected fails
            // TryGetTarget, and that event is ignored.
            Task popingTask = NavigationService.NavigationEvents
                .Where(e => e.NavigationAction == NavigationAction.Popped && e.WeakNavigableViewModel.TryGetTarget(out INavigableViewModel navigableViewModel) && navigableViewModel == finderViewModel)
                .FirstAsync()
                .ToTask();

            await NavigationService.PresentModalAsync(finderViewModel);

            // Waiting for the pop lets the picker's rerun of the search start only after the
            // finder is gone.
            await popingTask;
        }

        #endregion

        #endregion
    }
}

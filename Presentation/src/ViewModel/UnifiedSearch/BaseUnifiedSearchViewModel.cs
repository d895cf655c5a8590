using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Persistence;
using ReactiveUI;
using Business.Contract.Model.Category;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Collections.Generic;

namespace Presentation.ViewModel.UnifiedSearch
{
    [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling")]
    public abstract class BaseUnifiedSearchViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Defines the search state of the current view model.
        /// </summary>
        public enum SearchState
        {
            /// <summary>
            /// The view model is idle, which means it is just displaying 
            /// existing filters.
            /// </summary>
            Iddle,

            /// <summary>
            /// The view model is currently searching for data, which means 
            /// it is awaiting its data binding to be completed.
            /// </summary>
            InProgress
        }

        private readonly INavigationService _navigationService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IUnifiedSearchFiltersStatePersisterProvider _unifiedSearchFiltersStatePersisterProvider;
        private readonly IUnifiedSearchFilterProvider _unifiedSearchFilterProvider;
        private readonly Func<ReadOnlyObservableCollection<UnifiedSearchFilterOption>, PickerViewModel.PickerOptions?, PickerViewModel<UnifiedSearchFilterOption>> _filterPickerViewModelFactory;
        private readonly Func<IUnifiedSearchFiltersStatePersister, IEnumerable<FilterViewModel>, ManagePersistedUnifiedSearchFiltersStatesViewModel> _managePersistedUnifiedSearchFiltersStatesViewModelFactory;
        private readonly ISubcategory? _subcategory;
        private readonly BehaviorSubject<SearchState> _searchStateSubject;
        private readonly Lazy<ReadOnlyObservableCollection<FilterViewModel>> _lazyReadOnlyEnabledFilters;
        private readonly Lazy<SourceList<FilterViewModel>> _lazyAllAvailableFilters;
        private readonly Lazy<ReadOnlyObservableCollection<FilterViewModel>> _lazyReadOnlyAvailableFilters;
        private readonly ReactiveCommand<Unit, Unit> _addFilterCommand;
        private readonly ReactiveCommand<Unit, Unit> _applyFiltersCommand;
        private readonly ReactiveCommand<Unit, Unit> _resetFiltersCommand;
        private readonly ReactiveCommand<Unit, Unit> _manageBookmarkFiltersCommand;
        /// <summary>
        /// Gets an observable for the current search state of this 
        /// view model.
        /// </summary>
        public IObservable<SearchState> State =>
            _searchStateSubject.AsObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler);

        /// <summary>
        /// Gets an observable collection of filters that are currently 
        /// used.
        /// </summary>
        public ReadOnlyObservableCollection<FilterViewModel> EnabledFilters => _lazyReadOnlyEnabledFilters.Value;

        /// <summary>
        /// Gets an command to add a filter on certain attribute.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddFilterCommand => _addFilterCommand;

        /// <summary>
        /// Gets an command to apply all currently-enabled filters by invoking the <see cref="PerformSearchAsync(IEnumerable{FilterViewModel})"/> method.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ApplyFiltersCommand => _applyFiltersCommand;

        /// <summary>
        /// Gets an command to reset all currently-enabled filters by invoking the <see cref="FilterViewModel.ResetFilter"/> method and by clearing the <see cref="EnabledFilters"/> collection.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ResetFiltersCommand => _resetFiltersCommand;

        /// <summary>
        /// Gets a command to orchestrate the process of managing bookmarked filters.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ManageBookmarkFiltersCommand => _manageBookmarkFiltersCommand;

        /// <summary>
        /// Gets the <see cref="ISubcategory"/> that restricts the scope of the current search results when applying
        /// filters.
        /// </summary>
        /// <remarks>
        /// A <see langword="null"/> subcategory means that global search applies.
        /// </remarks>
        protected ISubcategory? Subcategory => _subcategory;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseUnifiedSearchViewModel"/> class.
        /// </summary>
        /// <param name="logger">
        /// A <see cref="ILogger"/> used for logging.
        /// </param>
        /// <param name="schedulerProvider">
        /// A <see cref="ISchedulerProvider"/> that provides a set of schedulers to apply in different context such as UI prioritized, default and more.
        /// </param>
        /// <param name="navigationService">
        /// A <see cref="INavigationService"/> used to trigger navigation events for the current app.
        /// </param>
        /// <param name="snackbarMessageService">
        /// A <see cref="ISnackbarMessageService"/> used to display snackbar messages.
        /// </param>
        /// <param name="snackbarMessageConfigurationFactory">
        /// A <see cref="ISnackbarMessageConfigurationFactory"/> used to create snackbar messages.
        /// </param>
        /// <param name="unifiedSearchFiltersStatePersisterProvider">
        /// A <see cref="IUnifiedSearchFiltersStatePersisterProvider"/> used to retrieve a suitable <see cref="IUnifiedSearchFiltersStatePersister"/> for the current scope of filters.
        /// </param>
        /// <param name="unifiedSearchFilterProvider">
        /// A <see cref="IUnifiedSearchFilterProvider"/> that obtains a set of <see cref="FilterViewModel"/>.
        /// </param>
        /// <param name="filterPickerViewModelFactory">
        /// A factory to create instances of <see cref="PickerViewModel{Option}"/> used to display the set of available filters in a view.
        /// </param>
        /// <param name="managePersistedUnifiedSearchFiltersStatesViewModelFactory">
        /// A factory to create instances of <see cref="ManagePersistedUnifiedSearchFiltersStatesViewModel"/> used to allow users to select from a set of tagged set of <see cref="FilterViewModel"/>.
        /// </param>
        /// <param name="subcategory">
        /// A <see cref="ISubcategory"/> that restricts the scope of the current search results when applying filters, or <see langword="null"/> if global search applies.
        /// </param>
        /// <remarks>
        /// Passing a <see langword="null"/> subcategory will cause the view model to search through all items available.
        /// </remarks>
        protected BaseUnifiedSearchViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IUnifiedSearchFiltersStatePersisterProvider unifiedSearchFiltersStatePersisterProvider,
            IUnifiedSearchFilterProvider unifiedSearchFilterProvider,
            Func<ReadOnlyObservableCollection<UnifiedSearchFilterOption>, PickerViewModel.PickerOptions?, PickerViewModel<UnifiedSearchFilterOption>> filterPickerViewModelFactory,
            Func<IUnifiedSearchFiltersStatePersister, IEnumerable<FilterViewModel>, ManagePersistedUnifiedSearchFiltersStatesViewModel> managePersistedUnifiedSearchFiltersStatesViewModelFactory,
            ISubcategory? subcategory = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _ = navigationService.AssertNotNull(nameof(navigationService));
            _ = snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            _ = snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            _ = unifiedSearchFiltersStatePersisterProvider.AssertNotNull(nameof(unifiedSearchFiltersStatePersisterProvider));
            _ = unifiedSearchFilterProvider.AssertNotNull(nameof(unifiedSearchFilterProvider));
            _ = filterPickerViewModelFactory.AssertNotNull(nameof(filterPickerViewModelFactory));
            _ = managePersistedUnifiedSearchFiltersStatesViewModelFactory.AssertNotNull(nameof(managePersistedUnifiedSearchFiltersStatesViewModelFactory));

            _navigationService = navigationService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _unifiedSearchFiltersStatePersisterProvider = unifiedSearchFiltersStatePersisterProvider;
            _unifiedSearchFilterProvider = unifiedSearchFilterProvider;
            _filterPickerViewModelFactory = filterPickerViewModelFactory;
            _managePersistedUnifiedSearchFiltersStatesViewModelFactory = managePersistedUnifiedSearchFiltersStatesViewModelFactory;
            _subcategory = subcategory;
            _searchStateSubject = new BehaviorSubject<SearchState>(SearchState.Iddle);
            _lazyAllAvailableFilters = new Lazy<SourceList<FilterViewModel>>(LoadFilters);
            _lazyReadOnlyEnabledFilters = this.CreateLazyReadOnlyObservableCollection(InitEnabledFilters);
            _lazyReadOnlyAvailableFilters = this.CreateLazyReadOnlyObservableCollection(InitAvailableFilters);
            var canAddFilterObservable = this
                .DeferObservableSubscriptionToFirstActivation(() => _lazyReadOnlyAvailableFilters
                    .Value
                    .ObserveCount()
                    .Select(c => c > 0),
                    false,
                    SchedulerProvider.MainThreadScheduler,
                    true);
            _addFilterCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    EventTracker.UserEvent("Add filter");
                    // Holds the picker's search text; it starts empty so the predicate passes
                    // every option until the user types.
                    var filterTextSubject = new BehaviorSubject<string>(string.Empty);
                    // This subscription is tied to the view model's Disposables, not to the
                    // picker, so each run of this command adds one more live binding until the
                    // view model is disposed.
                    _ = _lazyReadOnlyAvailableFilters.Value
                        .ToObservableChangeSet()
                        .Transform(
                            f => new UnifiedSearchFilterOption(f),
                            false)
                        .Filter(filterTextSubject.Select(CreateFilterPredicate))
                        .Sort(SortExpressionComparer<UnifiedSearchFilterOption>.Ascending(c => c.Option.Sort).ThenByAscending(c => c.Text))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Bind(out var filterOptions)
                        .Subscribe()
                        .DisposeWith(Disposables);
                    var pickerViewModel = _filterPickerViewModelFactory(
                        filterOptions,
                        PickerViewModel.PickerOptions.From(string.Empty, filterTextSubject));
                    // The task is taken before the modal is shown so the first action raised while
                    // the modal is open is not missed.
                    var actionTask = pickerViewModel
                        .ActionObservable
                        .FirstAsync()
                        .ToTask();
                    await _navigationService
                        .PresentModalAsync(pickerViewModel);
                    // Only a Success action enables a filter; a cancelled or dismissed picker
                    // leaves the filters as they were.
                    var action = await actionTask;
                    if (action.Action == ApplicationService.Contract.DataInput.DataInputResultAction.Set)
                    {
                        // Enabling goes through the main thread because changing IsEnabled drives
                        // the enabled and available lists, which are bound for the UI.
                        _ = Observable.Return(Unit.Default)
                            .ObserveOn(SchedulerProvider.MainThreadScheduler)
                            .InvokeCommand(action.Value.Option, f => f.EnableFilterCommand);
                    }
                },
                canAddFilterObservable);
            // Starts true so a search can run before anything has changed; a search sets it to
            // false, and it turns true again only when an enabled filter's value changes or the
            // number of enabled filters changes.
            var canApplyFilterSubject = new BehaviorSubject<bool>(true);
            var canApplyFilterObservable = this
                .DeferObservableSubscriptionToFirstActivation(
                    () =>
                    {
                        // Publish shares one subscription to the enabled list between the
                        // value-change stream and the count stream; nothing reaches either until
                        // Connect is called below.
                        var observableEnabledFilters = _lazyReadOnlyEnabledFilters
                            .Value
                            .ToObservableChangeSet()
                            .Publish();
                        _ = observableEnabledFilters
                            .MergeMany(f => f.ValueChanged)
                            .Merge(
                                observableEnabledFilters
                                    .CountChanged()
                                    .Select(_ => Unit.Default))
                            .Select(_ => true)
                            .Subscribe(canApplyFilterSubject)
                            .DisposeWith(Disposables);
                        // Connect comes last so both downstream subscriptions are in place and the
                        // first change set reaches both.
                        _ = observableEnabledFilters.Connect()
                            .DisposeWith(Disposables);
                        return canApplyFilterSubject;
                    },
                    true,
                    SchedulerProvider.MainThreadScheduler,
                    true);
            _applyFiltersCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Apply filters");
                    // Applying is blocked straight away so the same filters can't be searched
                    // twice; it unblocks only after a filter edit, not when the search ends.
                    canApplyFilterSubject.OnNext(false);
                    _searchStateSubject.OnNext(SearchState.InProgress);
                    try
                    {
                        // Enabled filters are read from the full source list rather than the bound
                        // EnabledFilters, which is updated on the main thread and may not yet hold
                        // recent changes.
                        var filters = _lazyAllAvailableFilters
                            .Value
                            .Items
                            .Where(x => x.IsEnabled)
                            .ToList();
                        await PerformSearchAsync(filters)
                            .ConfigureAwait(false);
                    }
                    finally
                    {
                        // The finally block puts the state back to idle even when the search
                        // throws; the exception then goes to ThrownExceptions and is reported in
                        // WhenActivated.
                        _searchStateSubject.OnNext(SearchState.Iddle);
                    }
                },
                canApplyFilterObservable);
            var canResetFiltersObservable = this
                .DeferObservableSubscriptionToFirstActivation(
                    () => _lazyReadOnlyEnabledFilters
                        .Value
                        .ObserveCount()
                        .Select(c => c > 0),
                    false,
                    SchedulerProvider.MainThreadScheduler,
                    true);
            _resetFiltersCommand = ReactiveCommand.Create(() =>
                {
                    EventTracker.UserEvent("Reset filters");
                    // ToList takes a snapshot, because disabling a filter removes it from the
                    // enabled collection while the loop runs.
                    foreach (var filter in _lazyReadOnlyEnabledFilters.Value.ToList())
                    {
                        // The disable runs on the main thread scheduler, so ResetFilter below may
                        // run before the filter is actually disabled.
                        _ = Observable.Return(Unit.Default)
                            .ObserveOn(SchedulerProvider.MainThreadScheduler)
                            .InvokeCommand(filter, f => f.DisableFilterCommand);
                        filter.ResetFilter();
                    }
                },
                canResetFiltersObservable);
            _manageBookmarkFiltersCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Manage filter bookmarks");
                    // The persister is picked for the current subcategory, which is null for
                    // global search.
                    var statePersister = _unifiedSearchFiltersStatePersisterProvider.GetUnifiedSearchFiltersStatePersister(_subcategory);

                    // It is important that we pass the all available filters and not the currently enabled ones.
                    var managePersistedUnifiedSearchFiltersStatesViewModelObservableFactory = new Func<ManagePersistedUnifiedSearchFiltersStatesViewModel>(() => _managePersistedUnifiedSearchFiltersStatesViewModelFactory(statePersister, _lazyAllAvailableFilters.Value.Items));
                    // The view model is passed as a factory, so it is built only when the
                    // navigation service asks for it.
                    return _navigationService.PresentModalAsync(managePersistedUnifiedSearchFiltersStatesViewModelObservableFactory);
                }
            );
        }

        /// <inheritdoc/>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // Errors from the add and reset commands are not subscribed here; only the apply and
            // manage-bookmarks failures are logged and shown as a snackbar.
            _ = _applyFiltersCommand.ThrownExceptions
                    .Merge(_manageBookmarkFiltersCommand.ThrownExceptions)
                    .Subscribe(
                        ex =>
                        {
                            Logger.Error(ex);
                            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(Strings.UnifiedSearchSearchErrorMessage));
                        }
                    )
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Performs the action of querying and obtaining the data relative to the current filter selection.
        /// </summary>
        /// <param name="filters">
        /// An <see cref="IEnumerable{FilterViewModel}"/> holding the currently enabled filters.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> that represents the asynchronous action.
        /// </returns>
        protected abstract Task PerformSearchAsync(IEnumerable<FilterViewModel> filters);

        /// <summary>
        /// Runs once, on first use of the lazy list. The provider's filters are copied with ToList
        /// so later changes to the provider's sequence don't affect this list.
        /// </summary>
        private SourceList<FilterViewModel> LoadFilters()
        {
            var result = new SourceList<FilterViewModel>();
            result.AddRange(_unifiedSearchFilterProvider.GetFilters(_subcategory).ToList());
            return result;
        }

        private ReadOnlyObservableCollection<FilterViewModel> InitEnabledFilters()
        {
#pragma warning disable CA2000 // Dispose objects before losing scope
            // AutoRefresh re-checks the filter whenever IsEnabled changes, batching changes within
            // 50 ms, so a filter moves between the enabled and available lists without being
            // removed from the source.
            _ = _lazyAllAvailableFilters.Value
                .Connect()
                .AutoRefresh(filter => filter.IsEnabled, TimeSpan.FromMilliseconds(50))
                .Filter(filter => filter.IsEnabled)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readOnlyEnabledFilters)
                .Subscribe()
                .DisposeWith(Disposables);
#pragma warning restore CA2000 // Dispose objects before losing scope
            return readOnlyEnabledFilters;
        }

        private ReadOnlyObservableCollection<FilterViewModel> InitAvailableFilters()
        {
#pragma warning disable CA2000 // Dispose objects before losing scope
            // A filter counts as available only when it is disabled and CanBeEnabled is true.
            // CanBeEnabled is not watched by AutoRefresh, so a change to it alone does not move
            // the filter.
            _ = _lazyAllAvailableFilters.Value
                .Connect()
                .AutoRefresh(filter => filter.IsEnabled, TimeSpan.FromMilliseconds(50))
                .Filter(filter => !filter.IsEnabled && filter.CanBeEnabled)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readOnlyAvailableFilters)
                .Subscribe()
                .DisposeWith(Disposables);
#pragma warning restore CA2000 // Dispose objects before losing scope
            return readOnlyAvailableFilters;
        }
        /// <summary>
        /// An empty or null text matches everything. Otherwise the match is a substring match on
        /// the filter name, ignoring case.
        /// </summary>
        internal static Func<UnifiedSearchFilterOption, bool> CreateFilterPredicate(string filterText)
        {
            return Filter;

            bool Filter(UnifiedSearchFilterOption o)
            {
                return string.IsNullOrEmpty(filterText) || o.Option.Name.Contains(filterText, StringComparison.OrdinalIgnoreCase);
            }
        }

    }
}

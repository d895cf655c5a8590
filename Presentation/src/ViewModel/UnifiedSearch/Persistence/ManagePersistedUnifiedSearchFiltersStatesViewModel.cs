/*
 * Shows the saved filter bookmarks, lets the user load one into the live filters, and lets the
 * user save the current filters under a new name. The persister's FilterIds are turned into
 * bookmark view models, narrowed by a throttled, case-insensitive match on SearchText, and bound
 * to PersistedFiltersStates on the main thread. Loading a bookmark disables and resets each
 * filter, restores the saved state into them, and leaves the screen. Saving opens a naming modal
 * that reports the chosen name through a subject; while this view model is active, each non-empty
 * name is persisted and the subject is cleared back to null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Persistence
{
    /// <summary>
    /// The filter view models passed in here are the same instances the search screen uses, so
    /// loading a bookmark changes the live search filters directly.
    /// </summary>
    public class ManagePersistedUnifiedSearchFiltersStatesViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IConstantProvider _constantProvider;

        private readonly IUnifiedSearchFiltersStatePersister _unifiedSearchFiltersStatePersister;
        private readonly Func<ReadOnlyObservableCollection<string>, IObserver<string>, NameUnifiedSearchFiltersStateViewModel> _nameUnifiedSearchFiltersStateViewModelFactory;
        private readonly Func<IUnifiedSearchFiltersStatePersister, string, PersistedUnifiedSearchFiltersStateViewModel> _persistedUnifiedSearchFiltersStateViewModelFactory;
        private readonly IEnumerable<FilterViewModel> _filterViewModels;

        /// <summary>
        /// Channel through which the naming modal hands back the chosen bookmark name. A null value
        /// means there is no pending name.
        /// </summary>
        private readonly ISubject<string> _addBookmarkFiltersStateNameSubject;
        private readonly ReadOnlyObservableCollection<PersistedUnifiedSearchFiltersStateViewModel> _persistedFiltersStates;
        private readonly ReactiveCommand<PersistedUnifiedSearchFiltersStateViewModel, Unit> _selectPersistedUnifiedSearchFiltersStateCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _addBookmarkCommand;

        /// <summary>
        /// Free-text filter over bookmark names. Null or empty shows every bookmark.
        /// </summary>
        [Reactive] public string? SearchText { get; set; }
        public ReadOnlyObservableCollection<PersistedUnifiedSearchFiltersStateViewModel> PersistedFiltersStates => _persistedFiltersStates;
        public ReactiveCommand<PersistedUnifiedSearchFiltersStateViewModel, Unit> SelectPersistedUnifiedSearchFiltersStateCommand => _selectPersistedUnifiedSearchFiltersStateCommand;
        public ReactiveCommand<Unit, Unit> AddBookmarkCommand => _addBookmarkCommand;
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ManagePersistedUnifiedSearchFiltersStatesViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IConstantProvider constantProvider,
            IUnifiedSearchFiltersStatePersister unifiedSearchFiltersStatePersister,
            Func<ReadOnlyObservableCollection<string>, IObserver<string>, NameUnifiedSearchFiltersStateViewModel> nameUnifiedSearchFiltersStateViewModelFactory,
            Func<IUnifiedSearchFiltersStatePersister, string, PersistedUnifiedSearchFiltersStateViewModel> persistedUnifiedSearchFiltersStateViewModelFactory,
            IEnumerable<FilterViewModel> filterViewModels) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull($"{nameof(navigationService)}");
            constantProvider.AssertNotNull($"{nameof(constantProvider)}");
            unifiedSearchFiltersStatePersister.AssertNotNull($"{nameof(unifiedSearchFiltersStatePersister)}");
            nameUnifiedSearchFiltersStateViewModelFactory.AssertNotNull($"{nameof(nameUnifiedSearchFiltersStateViewModelFactory)}");
            persistedUnifiedSearchFiltersStateViewModelFactory.AssertNotNull($"{nameof(persistedUnifiedSearchFiltersStateViewModelFactory)}");
            filterViewModels.AssertNotNull($"{nameof(filterViewModels)}");

            _navigationService = navigationService;
            _constantProvider = constantProvider;

            _unifiedSearchFiltersStatePersister = unifiedSearchFiltersStatePersister;
            _nameUnifiedSearchFiltersStateViewModelFactory = nameUnifiedSearchFiltersStateViewModelFactory;
            _persistedUnifiedSearchFiltersStateViewModelFactory = persistedUnifiedSearchFiltersStateViewModelFactory;

            _filterViewModels = filterViewModels;

            // A BehaviorSubject starting at null, so a subscriber always receives the latest value
            // and the initial value is ignored by the null check in WhenActivated.
            _addBookmarkFiltersStateNameSubject = new BehaviorSubject<string?>(null);

            // Each SearchText change re-filters only after the configured throttle span has passed
            // with no further change. The predicate keeps a bookmark when the text is null or
            // empty, or when the name contains it ignoring case. For example, "wee" matches
            // "Weekly open".
            var filter = this
                .WhenAnyValue(x => x.SearchText)
                .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                .Select<string?, Func<PersistedUnifiedSearchFiltersStateViewModel, bool>>(t => vm =>
                    string.IsNullOrEmpty(t) || vm.Name.Contains(t, StringComparison.CurrentCultureIgnoreCase));

            // Each id becomes a bookmark view model through the factory. The list is re-filtered
            // whenever the predicate changes, and results are marshalled to the main thread before
            // Bind updates the read-only collection. The subscription is tied to Disposables, so
            // it lasts for the whole life of the view model, not just while it is active.
            _unifiedSearchFiltersStatePersister.FilterIds
                .ToObservableChangeSet()
                .Transform(id => _persistedUnifiedSearchFiltersStateViewModelFactory(_unifiedSearchFiltersStatePersister, id))
                .Filter(filter)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _persistedFiltersStates)
                .Subscribe()
                .DisposeWith(Disposables);

            // Order matters: every filter is first disabled and reset, so settings absent from the
            // bookmark do not linger from the current search. Only then is the saved state
            // restored, and the screen is popped afterwards.
            _selectPersistedUnifiedSearchFiltersStateCommand = ReactiveCommand.CreateFromTask<PersistedUnifiedSearchFiltersStateViewModel>(async vm =>
            {
                EventTracker.UserEvent($"Load search filters bookmark {{ {vm.Name} }}");

                foreach (var filterViewModel in _filterViewModels)
                {
                    filterViewModel.IsEnabled = false;
                    filterViewModel.ResetFilter();
                }

                // Restores the state stored under the bookmark's name into the same filter view
                // models that were just reset.
                await _unifiedSearchFiltersStatePersister.RestoreFiltersStateAsync(vm.Name, _filterViewModels);

                await _navigationService.PopNavigationStackAsync(false);
            });

            // Leaves the screen without touching filters or bookmarks.
            _cancelCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");

                return _navigationService.PopNavigationStackAsync(false);
            });

            // Opens the naming modal. The command can execute only while at least one filter is
            // enabled: AutoRefresh re-emits when any IsEnabled changes, and Any is recomputed over
            // all filters. If all filters are disabled, adding a bookmark is not possible.
            _addBookmarkCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent($"Bookmark current search filters");

                return _navigationService.PresentModalAsync<NameUnifiedSearchFiltersStateViewModel>(
                    () => _nameUnifiedSearchFiltersStateViewModelFactory(_unifiedSearchFiltersStatePersister.FilterIds, _addBookmarkFiltersStateNameSubject), true);
            }, _filterViewModels
                .AsObservableChangeSet()
                .AutoRefresh(vm => vm.IsEnabled)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Select(_ => _filterViewModels.Any(vm => vm.IsEnabled)));
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Lets the base class set up its own activation-scoped work before this subscription
            // is added.
            base.WhenActivated(disposables);

            // Subscribed once per activation and disposed on deactivation. Null and empty values,
            // including the initial one, never trigger a save.
            _addBookmarkFiltersStateNameSubject
                .Where(id => !String.IsNullOrEmpty(id))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(id =>
                {
                    // Stores the current state of every filter view model under the name the user
                    // chose.
                    _unifiedSearchFiltersStatePersister.PersistFiltersStateAsync(id, _filterViewModels);
                    // Clears the subject back to null. Because a BehaviorSubject replays its
                    // latest value, a later activation would otherwise receive the same name again
                    // and save it a second time.
                    _addBookmarkFiltersStateNameSubject.OnNext(null);
                })
                .DisposeWith(disposables);
        }
    }
}

/*
 * Runs a combined issue and process search and sends the user to the matching finder screen. A
 * derived class calls SearchItems with two functions that configure a filter builder for each item
 * type, plus a callback that seeds the finder's filters. The two searches run one after the other.
 * If both come back empty, an info toast is shown. Otherwise the hits are grouped by subcategory
 * id: a single subcategory opens its finder directly, while several open a picker modal whose
 * chosen subcategory goes to ShowFinderAsync. ShowFinderAsync picks the issue or process finder
 * factory by subcategory type.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension.Entity.Category;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.UnifiedSearch.Filter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Search
{
    /// <summary>
    /// Derived classes supply the localized toast text and picker title, and start a search through
    /// the protected SearchItems.
    /// </summary>
    public abstract class BaseItemSearchService
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly INavigationService _navigationService;
        private readonly IToastMessageService _toastMessageService;
        private readonly IToastMessageConfigurationFactory _toastMessageConfigurationFactory;
        private readonly IIssueSearchService _issueSearchService;
        /// <summary>
        /// Called once per search to obtain the builder that the caller's configuring function
        /// receives and returns before Build is called.
        /// </summary>
        private readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _issueSearchFilterBuilderFactory;
        private readonly IProcessSearchService _processSearchService;
        private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _processSearchFilterBuilderFactory;
        /// <summary>
        /// Receives the grouped subcategory wrappers and the picker options built in SearchItems.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> _subcategoryPickerViewModelFactory;
        /// <summary>
        /// Each finder factory receives the options built in ShowFinderAsync and the initFilters
        /// callback passed to SearchItems.
        /// </summary>
        private readonly Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, IssueFinderViewModel> _issueFinderViewModelFactory;
        private readonly Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, ProcessFinderViewModel> _processFinderViewModelFactory;

        protected ILogger Logger { get => _logger; }
        protected IEventTracker EventTracker { get => _eventTracker; }
        /// <summary>
        /// Shown as an info toast when neither the issue nor the process search returns anything.
        /// </summary>
        protected abstract string NoItemFoundLocalizedMessage { get; }
        /// <summary>
        /// Passed as the title when building the picker options for the multi-subcategory case.
        /// </summary>
        protected abstract string SubcategoryPickerLocalizedTitle { get; }

        public BaseItemSearchService(
            ILogger logger,
            IEventTracker eventTracker,
            INavigationService navigationService,
            IToastMessageService toastMessageService,
            IToastMessageConfigurationFactory toastMessageConfigurationFactory,
            IIssueSearchService issueSearchService,
            Func<ISearchWithFieldFilterBuilder<IIssue>> issueSearchFilterBuilderFactory,
            IProcessSearchService processSearchService,
            Func<ISearchWithFieldFilterBuilder<IProcess>> processSearchFilterBuilderFactory,
            Func<ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> subcategoryPickerViewModelFactory,
            Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, IssueFinderViewModel> issueFinderViewModelFactory,
            Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, ProcessFinderViewModel> processFinderViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            eventTracker.AssertNotNull(nameof(eventTracker));
            navigationService.AssertNotNull(nameof(navigationService));
            toastMessageService.AssertNotNull(nameof(toastMessageService));
            toastMessageConfigurationFactory.AssertNotNull(nameof(toastMessageConfigurationFactory));
            issueSearchService.AssertNotNull(nameof(issueSearchService));
            issueSearchFilterBuilderFactory.AssertNotNull(nameof(issueSearchFilterBuilderFactory));
            subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));
            issueFinderViewModelFactory.AssertNotNull(nameof(issueFinderViewModelFactory));
            processFinderViewModelFactory.AssertNotNull(nameof(processFinderViewModelFactory));

            _logger = logger;
            _eventTracker = eventTracker;
            _navigationService = navigationService;
            _toastMessageService = toastMessageService;
            _toastMessageConfigurationFactory = toastMessageConfigurationFactory;
            _issueSearchService = issueSearchService;
            _issueSearchFilterBuilderFactory = issueSearchFilterBuilderFactory;
            _processSearchService = processSearchService;
            _processSearchFilterBuilderFactory = processSearchFilterBuilderFactory;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;
            _issueFinderViewModelFactory = issueFinderViewModelFactory;
            _processFinderViewModelFactory = processFinderViewModelFactory;
        }

        /// <summary>
        /// Each provider receives a builder from its factory and returns the builder to build;
        /// initFilters is not called here and is only forwarded to the finder factory.
        /// </summary>
        protected async Task SearchItems(Func<ISearchWithFieldFilterBuilder<IIssue>, ISearchWithFieldFilterBuilder<IIssue>> issueFilterBuilderProvider, Func<ISearchWithFieldFilterBuilder<IProcess>, ISearchWithFieldFilterBuilder<IProcess>> processFilterBuilderProvider, Action<IEnumerable<FilterViewModel>> initFilters)
        {
            issueFilterBuilderProvider.AssertNotNull(nameof(issueFilterBuilderProvider));
            processFilterBuilderProvider.AssertNotNull(nameof(processFilterBuilderProvider));

            // Recorded before either search runs, so it is logged even when nothing is found.
            _eventTracker.UserEvent("Searching Items with provided filters");

            // Get issues
            var issueFilter = issueFilterBuilderProvider(_issueSearchFilterBuilderFactory()).Build();
            // Awaited before the process filter is built, so the two searches never overlap.
            var issueResult = await _issueSearchService.SearchIssuesAsync(issueFilter);
            // Get processes
            var processFilter = processFilterBuilderProvider(_processSearchFilterBuilderFactory()).Build();
            var processResult = await _processSearchService.SearchProcessesAsync(processFilter);

            // The toast appears only when both result sets are empty; hits of either type alone
            // continue on to the subcategory grouping.
            if (!issueResult.Any() && !processResult.Any())
            {
                // Notify user
                _toastMessageService.Show(_toastMessageConfigurationFactory.CreateInfoToastMessage(NoItemFoundLocalizedMessage));
                // Returning here means no picker or finder is presented.
                return;
            }

            // Gather subcategories
            var subcategories = issueResult.Select(agg => agg.Issue.IssueTemplate.Subcategory).Concat(
                processResult.Select(agg => agg.Process.ProcessTemplate.Subcategory))
              .GroupBy(p => p, LambdaEqualityComparer.Create<ISubcategory, string>(s => s.Id))
              .Select(g => new SubcategoryPickerViewModel.SubcategoryWrapper(g.Key, g.Count())).ToList();
            // Example: issues in subcategory A (2 hits) and B (1 hit) plus a process in B give
            // wrappers (A, 2) and (B, 2), which shows the picker; hits all in A give one wrapper
            // and skip the picker.
            if (subcategories.Count == 1)
            {
                await ShowFinderAsync(subcategories.First().Subcategory, initFilters);
            }
            else
            {
                // Owns the picker view model so that the using block below disposes it once the
                // await on tcs.Task ends, whether the user chose a subcategory or not.
                var disposable = new CompositeDisposable();
                var pickerViewModel = _subcategoryPickerViewModelFactory(new ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>(new System.Collections.ObjectModel.ObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>(subcategories)), SubcategoryPickerViewModel.SubcategoryPickerOptions.From(false, SubcategoryPickerLocalizedTitle)).DisposeWith(disposable);

                // Bridges the picker's observable result into an awaitable task, so that
                // SearchItems does not finish until the user has acted on the picker.
                var tcs = new TaskCompletionSource<object>();
                using (disposable)
                {
                    // The subscription below is attached only after this presentation call has
                    // completed.
                    await _navigationService.PresentModalAsync(pickerViewModel);
                    pickerViewModel.ActionObservable.Subscribe(async result =>
                    {
                        // Any action other than Set, such as a dismissal, cancels the pending task
                        // instead of opening a finder.
                        if (result.Action != DataInputResultAction.Set)
                        {
                            // TrySetCanceled makes the await on tcs.Task throw a
                            // TaskCanceledException out of SearchItems after the picker is
                            // disposed.
                            tcs.TrySetCanceled();
                            return;
                        }

                        // The chosen subcategory's finder is presented before the task completes,
                        // so the picker stays undisposed until then.
                        await ShowFinderAsync(result.Value, initFilters);
                        // The Try form avoids an exception if the observable emits again after the
                        // task has already completed.
                        tcs.TrySetResult(null);
                        return;
                    });

                    await tcs.Task;
                }
            }
        }

        /// <summary>
        /// Not async, so the unsupported-type exception is thrown straight from the call rather
        /// than stored in a returned task.
        /// </summary>
        private Task ShowFinderAsync(ISubcategory subcategory, Action<IEnumerable<FilterViewModel>> initFilters)
        {
            _logger.Debug("Showing results for " + subcategory.ToLogString());
            var options = FinderOptions.From(subcategory, true);

            if (subcategory.SubcategoryType == SubcategoryType.Issue)
            {
                // Only a delegate is handed to navigation, so the finder view model is created by
                // the navigation service rather than here.
                return _navigationService.PresentModalAsync(() => _issueFinderViewModelFactory(options, initFilters));
            }
            else if (subcategory.SubcategoryType == SubcategoryType.Process)
            {
                return _navigationService.PresentModalAsync(() => _processFinderViewModelFactory(options, initFilters));
            }
            else
            {
                // Raised for any subcategory type other than Issue or Process, and therefore also
                // propagates out of SearchItems.
                throw new Exception($"Unsuported Subcategory type {subcategory.SubcategoryType}");
            }
        }
    }
}

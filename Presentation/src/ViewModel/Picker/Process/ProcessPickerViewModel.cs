/*
 * Runs process searches for a picker and publishes the matches as summary view models. The
 * constructor builds the unified search view model through a factory. It hands that factory the
 * subcategory, a filter-list decorator and this instance as its delegate. When a search is
 * requested, the optional picker delegate may rewrite the filter. The search service then returns
 * process aggregates, which are wrapped in a converted list and bound to Results on the
 * main-thread scheduler. Result titles pick a singular or plural format by count.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using ApplicationService.Contract.Navigation;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Extension.Entity.Process;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Common.Reactive.Extensions;
using ReactiveUI;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reactive.Linq;

namespace Presentation.ViewModel.Picker.Process
{
    public class ProcessPickerViewModel : BaseUnifiedSearchPickerViewModel<ProcessSummaryViewModel, ProcessUnifiedSearchViewModel>, IProcessUnifiedSearchViewModelDelegate
    {
        /// <summary>
        /// Immutable settings for the picker; any member may be null, and Default yields all three
        /// as null, meaning no title, no subcategory and no delegate decoration.
        /// </summary>
        public readonly struct PickerOptions : IUnifiedSearchPickerOptions
        {
            private PickerOptions(
                string title,
                ISubcategory subcategory,
                IUnifiedSearchPickerDelegate<IProcess> unifiedSearchPickerDelegate) =>
                (Title, Subcategory, UnifiedSearchPickerDelegate) = (title, subcategory, unifiedSearchPickerDelegate);

            public string Title { get; }

            public ISubcategory Subcategory { get; }

            public IUnifiedSearchPickerDelegate<IProcess> UnifiedSearchPickerDelegate { get; }

            public static PickerOptions Default() => From();

            public static PickerOptions From(
                string title = null,
                ISubcategory subcategory = null,
                IUnifiedSearchPickerDelegate<IProcess> unifiedSearchPickerDelegate = null) =>
                new PickerOptions(title, subcategory, unifiedSearchPickerDelegate);
        }

        /// <summary>
        /// Kept so that searches and filter decoration read the same options the base class
        /// received; when none were passed, both get Default.
        /// </summary>
        private readonly PickerOptions _options;
        private readonly IProcessSearchService _processSearchService;
        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;
        /// <summary>
        /// Builds the unified search view model from a subcategory, a function that maps the filter
        /// list, and the delegate that performs searches.
        /// </summary>
        private readonly Func<ISubcategory, Func<IEnumerable<FilterViewModel>, IEnumerable<FilterViewModel>>, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel> _processUnifiedSearchViewModelFactory;

        public ProcessPickerViewModel(
            global::Common.Contract.Logger.ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IProcessSearchService processSearchService,
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<ISubcategory, Func<IEnumerable<FilterViewModel>, IEnumerable<FilterViewModel>>, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel> processUnifiedSearchViewModelFactory,
            PickerOptions? options = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, options ?? PickerOptions.Default())
        {
            // A null argument becomes Default here exactly as in the base call, so both hold equal
            // option values.
            _options = options ?? PickerOptions.Default();
            _processSearchService = processSearchService.AssertNotNull(nameof(processSearchService));
            _processSummaryViewModelFactory = processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            _processUnifiedSearchViewModelFactory = processUnifiedSearchViewModelFactory.AssertNotNull(nameof(processUnifiedSearchViewModelFactory));
            // The picker's delegate, when set, may rewrite the filter list; this picker runs the searches.
            UnifiedSearchViewModel = _processUnifiedSearchViewModelFactory(_options.Subcategory,
                filters => _options.UnifiedSearchPickerDelegate?.DecorateUnifiedSearchFilterViewModels(filters) ?? filters, this);
        }

        public async Task PerformSearchAsync(ISearchWithFieldFilter<IProcess> filter)
        {
            // Without a picker delegate the caller's filter is searched unchanged; otherwise the
            // filter returned by the delegate replaces it.
            var effectiveFilter = _options.UnifiedSearchPickerDelegate != null
                ? _options.UnifiedSearchPickerDelegate.DecorateSearchFilter(filter)
                : filter;

            // Observable.Return emits the single list and completes, and BindTo assigns it to
            // Results through the main-thread scheduler, so the assignment may happen after this
            // task finishes. Each aggregate becomes a summary view model by passing its process
            // context to the factory.
            Observable.Return<IReadOnlyList<ProcessSummaryViewModel>>(
                new ReadOnlyLazyConvertedList<IProcessAggregate, ProcessSummaryViewModel>(
                    await _processSearchService.SearchProcessesAsync(effectiveFilter),
                    agg => _processSummaryViewModelFactory(agg.ToProcessContext()),
                    true))
                .BindTo(
                    this,
                    t => t.Results,
                    SchedulerProvider.MainThreadScheduler);
        }

        /// <summary>
        /// Counts above one use the plural string, so 5 yields the plural title while 1 and also 0
        /// use the singular one.
        /// </summary>
        protected override string FormatResultTitle(int resultCount) =>
            resultCount > 1
            ? string.Format(Strings.ProcessPickerResultPluralCountTitle, resultCount)
            : string.Format(Strings.ProcessPickerResultSingularCountTitle, resultCount);
    }
}

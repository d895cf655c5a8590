/*
 * Runs issue searches for a unified-search picker and publishes the hits as issue summary view
 * models. The constructor builds the search view model from a factory, giving it the options'
 * subcategory, a filter-list decorator and this instance as its delegate. Each search lets the
 * options' delegate, if any, rewrite the filter, awaits the issue search service, and wraps the
 * returned aggregates in a lazily converted list. That list is bound to Results on the main thread
 * scheduler, replacing the previous results.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Extension;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Extension;
using Presentation.Extension.Entity.Issue;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.ViewModel.Picker.Issue
{
    public class IssuePickerViewModel : BaseUnifiedSearchPickerViewModel<IssueSummaryViewModel, IssueUnifiedSearchViewModel>, IIssueUnifiedSearchViewModelDelegate
    {
        /// <summary>
        /// Holds the same options the base class receives, with Default substituted when none are
        /// passed, so members here and in the base see one configuration.
        /// </summary>
        private readonly PickerOptions _options;
        private readonly IIssueSearchService _issueSearchService;
        private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;
        /// <summary>
        /// The factory's arguments are the subcategory to search in, a function that may replace
        /// the filter view models, and the delegate that carries out searches.
        /// </summary>
        private readonly Func<ISubcategory, Func<IEnumerable<FilterViewModel>, IEnumerable<FilterViewModel>>, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel> _issueUnifiedSearchViewModelFactory;

        public IssuePickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IIssueSearchService issueSearchService,
            Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory,
            Func<ISubcategory, Func<IEnumerable<FilterViewModel>, IEnumerable<FilterViewModel>>, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel> issueUnifiedSearchViewModelFactory,
            PickerOptions? options = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, options ?? PickerOptions.Default())
        {
            // Default leaves Title, Subcategory and UnifiedSearchPickerDelegate null, so the
            // null-conditional calls below fall back to the undecorated filters and search filter.
            _options = options ?? PickerOptions.Default();
            _issueSearchService = issueSearchService.AssertNotNull(nameof(issueSearchService));
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            _issueUnifiedSearchViewModelFactory = issueUnifiedSearchViewModelFactory.AssertNotNull(nameof(issueUnifiedSearchViewModelFactory));
            // The picker's delegate, when set, may rewrite the filter list; this picker runs the searches.
            UnifiedSearchViewModel = _issueUnifiedSearchViewModelFactory(_options.Subcategory,
                filters => _options.UnifiedSearchPickerDelegate?.DecorateUnifiedSearchFilterViewModels(filters) ?? filters, this);
        }

        /// <summary>
        /// Runs one search for the given filter; this picker passes itself to the search view model
        /// as its delegate.
        /// </summary>
        public async Task PerformSearchAsync(ISearchWithFieldFilter<IIssue> filter)
        {
            // With no picker delegate the filter is used as given; otherwise the delegate's
            // returned filter replaces it entirely.
            var searchFilter = _options.UnifiedSearchPickerDelegate != null
                ? _options.UnifiedSearchPickerDelegate.DecorateSearchFilter(filter)
                : filter;

            // Observable.Return emits the single result list and completes, so BindTo assigns
            // Results once per search on the main thread; each summary view model is built by the
            // factory from the aggregate's issue context.
            Observable.Return<IReadOnlyList<IssueSummaryViewModel>>(new ReadOnlyLazyConvertedList<IIssueAggregate, IssueSummaryViewModel>(
                    await _issueSearchService.SearchIssuesAsync(searchFilter),
                    x => _issueSummaryViewModelFactory(x.ToIssueContext()),
                    true))
                .BindTo(this, t => t.Results, SchedulerProvider.MainThreadScheduler);
        }

        /// <summary>
        /// Only counts above one use the plural string, so 0 and 1 both use the singular title,
        /// while 3 gives the plural one.
        /// </summary>
        protected override string FormatResultTitle(int resultCount)
            => resultCount > 1 ? string.Format(Strings.IssuePickerResultPluralCountTitle, resultCount) : string.Format(Strings.IssuePickerResultSingularCountTitle, resultCount);

        /// <summary>
        /// Carries the picker title, the subcategory to search and an optional delegate that can
        /// decorate filter lists and search filters.
        /// </summary>
        public readonly struct PickerOptions : IUnifiedSearchPickerOptions
        {
            public string Title { get; }
            public ISubcategory Subcategory { get; }
            public IUnifiedSearchPickerDelegate<IIssue> UnifiedSearchPickerDelegate { get; }

            private PickerOptions(string title, ISubcategory subcategory, IUnifiedSearchPickerDelegate<IIssue> unifiedSearchPickerDelegate)
            {
                Title = title;
                Subcategory = subcategory;
                UnifiedSearchPickerDelegate = unifiedSearchPickerDelegate;
            }

            /// <summary>
            /// Same as From with every argument null.
            /// </summary>
            public static PickerOptions Default()
                => From();

            public static PickerOptions From(string title = null, ISubcategory subcategory = null, IUnifiedSearchPickerDelegate<IIssue> unifiedSearchPickerDelegate = null)
                => new PickerOptions
                (
                    title: title,
                    subcategory: subcategory,
                    unifiedSearchPickerDelegate: unifiedSearchPickerDelegate
                );
        }
    }
}

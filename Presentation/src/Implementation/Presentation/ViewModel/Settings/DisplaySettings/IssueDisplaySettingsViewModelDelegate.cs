/*
 * Builds a preview issue summary view model for the issue display settings being edited. Each call
 * creates a new issue search, optionally narrowed to issues whose template belongs to the given
 * subcategory, and takes the first issue found. That issue is turned into an issue context and
 * handed, with the settings wrapped in a fixed manager, to the summary factory. Returns null when
 * no issue matches.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Extension.Entity.Issue;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;

namespace Presentation.Implementation.Presentation.ViewModel.Settings.DisplaySettings
{
    internal class IssueDisplaySettingsViewModelDelegate : IIssueDisplaySettingsViewModelDelegate
    {
        readonly IIssueSearchService _issueSearchService;
        /// <summary>
        /// Called once per preview, so each search gets its own builder and filters from earlier
        /// calls are not reused.
        /// </summary>
        readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _searchWithFieldFilterBuilderFactory;
        readonly Func<IIssueContext, IDisplaySettingsManager<IIssueDisplaySettings>, IssueSummaryViewModel> _issueSummaryViewModelFactory;

        public IssueDisplaySettingsViewModelDelegate(
            IIssueSearchService issueSearchService,
            Func<ISearchWithFieldFilterBuilder<IIssue>> searchWithFieldFilterBuilderFactory,
            Func<IIssueContext, IDisplaySettingsManager<IIssueDisplaySettings>, IssueSummaryViewModel> issueSummaryViewModelFactory)
        {
            issueSearchService.AssertNotNull(nameof(issueSearchService));
            searchWithFieldFilterBuilderFactory.AssertNotNull(nameof(searchWithFieldFilterBuilderFactory));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            _issueSearchService = issueSearchService;
            _searchWithFieldFilterBuilderFactory = searchWithFieldFilterBuilderFactory;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
        }

        /// <summary>
        /// A null subcategory leaves the search unfiltered, so any issue can serve as the sample.
        /// </summary>
        public async Task<IssueSummaryViewModel> GetPreviewViewModelAsync(IIssueDisplaySettings issueDisplaySettings, ISubcategory subcategory = null)
        {
            ISearchWithFieldFilterBuilder<IIssue> searchBuilder = _searchWithFieldFilterBuilderFactory();

            if (subcategory != null)
            {
                string subcategoryId = subcategory.Id;
                // The subcategory Id is captured as a local string; the filter matches issues
                // through IssueTemplate.Subcategory.Id.
                searchBuilder.AddAttributeFilter(i => i.IssueTemplate.Subcategory.Id == subcategoryId);
            }

            // Only the first search result is used; null here means no issue matched.
            IIssueAggregate issueAggregate = (await _issueSearchService.SearchIssuesAsync(searchBuilder.Build())).FirstOrDefault();
            if (issueAggregate is null)
            {
                return null;
            }

            // Unlike the form preview, no second lookup is needed: the aggregate converts straight
            // into the issue context.
            return _issueSummaryViewModelFactory(issueAggregate.ToIssueContext(), new StaticDisplaySettingsManager(issueDisplaySettings));
        }

        /// <summary>
        /// Holds the settings passed in and never raises PropertyChanged, so the preview reflects
        /// only the settings given at construction.
        /// </summary>
        class StaticDisplaySettingsManager : IDisplaySettingsManager<IIssueDisplaySettings>
        {
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public StaticDisplaySettingsManager(IIssueDisplaySettings displaySettings)
            {
                DisplaySettings = displaySettings;
            }

            public IIssueDisplaySettings DisplaySettings { get; }
        }
    }
}

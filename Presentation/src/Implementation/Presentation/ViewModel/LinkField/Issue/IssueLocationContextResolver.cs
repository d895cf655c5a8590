/*
 * Resolves the location context of one issue. It searches for the issue by its id using a fresh
 * filter builder, then converts the first search result into an issue context.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Extension.Entity.Issue;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Issue
{
    public class IssueLocationContextResolver : ILocationContextResolver
    {
        private readonly IIssueSearchService _issueSearchService;
        private readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _filterBuilderFactory;
        private readonly IIssue _issue;

        public IssueLocationContextResolver(
            IIssueSearchService issueSearchService,
            Func<ISearchWithFieldFilterBuilder<IIssue>> filterBuilderFactory,
            IIssue issue)
        {
            issueSearchService.AssertNotNull(nameof(issueSearchService));
            filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));
            issue.AssertNotNull(nameof(issue));

            _issueSearchService = issueSearchService;
            _filterBuilderFactory = filterBuilderFactory;
            _issue = issue;
        }

        public async Task<ILocationContext> ResolveItemContextAsync()
        {
            // A new builder is taken from the factory on each call, so filters from earlier calls
            // do not accumulate.
            var filterBuilder = _filterBuilderFactory();
            var issueId = _issue.Id;
            // The filter lambda captures the local id read just above, so the value is fixed when
            // the filter is added.
            filterBuilder.AddAttributeFilter(i => i.Id == issueId);
            // When the search returns no match, FirstOrDefault yields null, and that null is what
            // gets passed to ToIssueContext.
            return (await _issueSearchService.SearchIssuesAsync(filterBuilder.Build())).FirstOrDefault().ToIssueContext();
        }
    }
}

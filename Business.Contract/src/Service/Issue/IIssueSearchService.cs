using Business.Contract.Service.Search;

using Model = Business.Contract.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Service providing issue search with filter.
    /// </summary>
    public interface IIssueSearchService
    {
        /// <summary>
        ///     Search issues.
        /// </summary>
        Task<IReadOnlyList<IIssueAggregate>> SearchIssuesAsync(ISearchWithFieldFilter<Model.Issue.IIssue> issueFilter);
    }
}

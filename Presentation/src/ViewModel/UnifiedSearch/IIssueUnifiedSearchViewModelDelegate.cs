/*
 * Runs an issue search with the given field filter, as an awaited task.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Search;

namespace Presentation.ViewModel.UnifiedSearch
{
    public interface IIssueUnifiedSearchViewModelDelegate
    {
        Task PerformSearchAsync(ISearchWithFieldFilter<IIssue> filter);
    }
}

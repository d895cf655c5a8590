/*
 * Runs a process search with the given field filter, as an awaited task.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Process;
using Business.Contract.Service.Search;

namespace Presentation.ViewModel.UnifiedSearch
{
    public interface IProcessUnifiedSearchViewModelDelegate
    {
        Task PerformSearchAsync(ISearchWithFieldFilter<IProcess> filter);
    }
}

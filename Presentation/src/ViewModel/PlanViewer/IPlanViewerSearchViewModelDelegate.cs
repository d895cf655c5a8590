/*
 * Reads and stores the plan viewer search mode and runs searches, returning results grouped under
 * string keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.ViewModel.PlanViewer
{
    public interface IPlanViewerSearchViewModelDelegate
    {
        Task<SearchMode> GetSearchModeAsync();

        Task SetSearchModeAsync(SearchMode searchMode);

        Task<IReadOnlyList<IGrouping<string, BaseSearchResultItemViewModel>>>
            SearchAsync(SearchMode searchMode, string searchText);
    }
}

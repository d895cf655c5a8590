/*
 * Contract for keeping filter states under a name: save, load, delete and rename by name, plus an
 * observable collection of stored names in FilterIds.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Presentation.ViewModel.UnifiedSearch.Persistence
{
	public interface IUnifiedSearchFiltersStatePersister
    {
		ReadOnlyObservableCollection<string> FilterIds { get; }

		Task SaveAsync(FiltersState filtersState, string filtersStateName);

		Task<FiltersState> LoadSaveAsync(string filtersStateName);

		Task DeleteAsync(string filtersStateName);

		Task RenameAsync(string oldName, string newName);
	}
}

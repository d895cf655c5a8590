/*
 * Saves and restores the state of a set of filter view models under a string id. It keeps the list
 * of saved ids observable and can rename or delete a saved entry.
 */
using Business.Contract.Model.Category;
using Business.Contract.Model.Project;
using Presentation.ViewModel.UnifiedSearch.Filter;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Presentation.ViewModel.UnifiedSearch.Persistence
{
    public interface IUnifiedSearchFiltersStatePersister
    {
        ReadOnlyObservableCollection<string> FilterIds { get; }

        Task PersistFiltersStateAsync(string id, IEnumerable<FilterViewModel> filterViewModels);

        Task RestoreFiltersStateAsync(string id, IEnumerable<FilterViewModel> filterViewModels);

        Task RenameAsync(string id, string newId);

        Task DeleteAsync(string id);
    }
}

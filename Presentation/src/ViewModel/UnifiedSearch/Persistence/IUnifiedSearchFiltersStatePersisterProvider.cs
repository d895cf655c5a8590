/*
 * Hands out a filters-state persister, optionally scoped to a subcategory that defaults to null.
 */
using Business.Contract.Model.Category;

namespace Presentation.ViewModel.UnifiedSearch.Persistence
{
    public interface IUnifiedSearchFiltersStatePersisterProvider
    {
        IUnifiedSearchFiltersStatePersister GetUnifiedSearchFiltersStatePersister(ISubcategory subcategory = null);
    }
}

using System.Collections.Generic;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.ViewModel.Picker
{
    /// <summary>
    /// Provides hooks into the operation of the unified search picker.
    /// </summary>
    public interface IUnifiedSearchPickerDelegate<TEntity>
    {
        /// <summary>
        /// Decorates the collection of unified search filter view models.
        /// </summary>
        IEnumerable<FilterViewModel> DecorateUnifiedSearchFilterViewModels(
            IEnumerable<FilterViewModel> filterViewModels);

        /// <summary>
        /// Lets the delegate change the search filter before it runs, for example to add fixed
        /// conditions.
        /// </summary>
        Business.Contract.Service.Search.ISearchWithFieldFilter<TEntity> DecorateSearchFilter(
            Business.Contract.Service.Search.ISearchWithFieldFilter<TEntity> filter);
    }
}

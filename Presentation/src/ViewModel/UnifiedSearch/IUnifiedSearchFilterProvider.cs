/*
 * Gives the filter view models for unified search, optionally for a subcategory; null is the
 * default.
 */
using System.Collections.Generic;
using Business.Contract.Model.Category;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.ViewModel.UnifiedSearch
{
    public interface IUnifiedSearchFilterProvider
    {
        IEnumerable<FilterViewModel> GetFilters(ISubcategory subcategory = null);
    }
}

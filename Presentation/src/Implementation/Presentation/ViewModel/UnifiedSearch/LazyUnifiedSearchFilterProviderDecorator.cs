/*
 * Puts off creating the real filter provider until filters are first requested, then sends each
 * request to that same instance.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Category;
using Common.Extension;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch
{
    public class LazyUnifiedSearchFilterProviderDecorator
        : IUnifiedSearchFilterProvider
    {
        private readonly Lazy<IUnifiedSearchFilterProvider> _lazyUnifiedSearchFilterProvider;

        public LazyUnifiedSearchFilterProviderDecorator(Lazy<IUnifiedSearchFilterProvider> lazyUnifiedSearchFilterProvider)
        {
            lazyUnifiedSearchFilterProvider.AssertNotNull(nameof(lazyUnifiedSearchFilterProvider));

            _lazyUnifiedSearchFilterProvider = lazyUnifiedSearchFilterProvider;
        }

        public IEnumerable<FilterViewModel> GetFilters(ISubcategory subcategory = null)
        {
            // The first read of Value builds the wrapped provider, so any failure from its factory
            // appears on this call, not in the constructor.
            return _lazyUnifiedSearchFilterProvider.Value.GetFilters(subcategory);
        }
    }
}

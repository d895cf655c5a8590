/*
 * Wraps another filter provider and passes each filter sequence it returns through a
 * caller-supplied function before returning it. Callers can then add, drop or reorder filters
 * without changing the wrapped provider.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Category;
using Common.Extension;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch
{
    public class LambdaUnifiedSearchFilterProviderInterceptor
        : IUnifiedSearchFilterProvider
    {
        private readonly IUnifiedSearchFilterProvider     _innerProvider;
        private readonly Func<IEnumerable<FilterViewModel>, IEnumerable<FilterViewModel>> _interceptionFunction;

        public LambdaUnifiedSearchFilterProviderInterceptor(IUnifiedSearchFilterProvider                              innerProvider,
                                                            Func<IEnumerable<FilterViewModel>, IEnumerable<FilterViewModel>> interceptionFunction)
        {
            innerProvider.AssertNotNull(nameof(innerProvider));
            interceptionFunction.AssertNotNull(nameof(interceptionFunction));

            _innerProvider       = innerProvider;
            _interceptionFunction = interceptionFunction;
        }
        
        public IEnumerable<FilterViewModel> GetFilters(ISubcategory subcategory = null)
        {
            // The subcategory, including null, goes to the inner provider unchanged; this class
            // never inspects it.
            var innerFilters = _innerProvider.GetFilters(subcategory);

            // The function receives the inner sequence as is, without copying or enumerating it
            // here, and its return value, even empty, becomes the result.
            return _interceptionFunction(innerFilters);
        }
    }
}

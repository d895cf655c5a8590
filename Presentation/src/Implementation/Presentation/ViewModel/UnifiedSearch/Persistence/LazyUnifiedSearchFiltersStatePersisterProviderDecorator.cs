/*
 * Defers getting the real persister provider until the first persister is requested, then forwards
 * every request to the Lazy's cached value.
 */
using System;
using Business.Contract.Model.Category;
using Common.Extension;
using Presentation.ViewModel.UnifiedSearch.Persistence;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence
{
    public class LazyUnifiedSearchFiltersStatePersisterProviderDecorator : IUnifiedSearchFiltersStatePersisterProvider
    {
        private readonly Lazy<IUnifiedSearchFiltersStatePersisterProvider> _lazyInnerProvider;

        public LazyUnifiedSearchFiltersStatePersisterProviderDecorator(
            Lazy<IUnifiedSearchFiltersStatePersisterProvider> lazyInnerProvider)
        {
            lazyInnerProvider.AssertNotNull(nameof(lazyInnerProvider));
            _lazyInnerProvider = lazyInnerProvider;
        }

        /// <summary>
        /// A null subcategory is passed through unchanged; the first call is the one that makes the
        /// Lazy produce the inner provider.
        /// </summary>
        public IUnifiedSearchFiltersStatePersister GetUnifiedSearchFiltersStatePersister(
            ISubcategory subcategory = null)
        {
            return _lazyInnerProvider.Value.GetUnifiedSearchFiltersStatePersister(subcategory);
        }
    }
}

/*
 * Produces a filters-state persister for a subcategory by passing the subcategory to an injected
 * filename function, then passing that filename to an injected persister factory. The constructor
 * rejects null for all three dependencies. Each request logs the subcategory and the resulting
 * filename before building the persister.
 */
using System;
using Business.Contract.Model.Category;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Extension.Entity.Category;
using Presentation.ViewModel.UnifiedSearch.Persistence;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence
{
    public class FileUnifiedSearchFiltersStatePersisterProvider : IUnifiedSearchFiltersStatePersisterProvider
    {
        private readonly ILogger _logger;
        private readonly Func<ISubcategory, string> _filenameProvider;
        private readonly Func<string, IUnifiedSearchFiltersStatePersister> _unifiedSearchFiltersStatePersisterFactory;

        public FileUnifiedSearchFiltersStatePersisterProvider(ILogger logger, Func<ISubcategory, string> filenameProvider, Func<string, IUnifiedSearchFiltersStatePersister> unifiedSearchFiltersStatePersisterFactory)
        {
            logger.AssertNotNull(nameof(logger));
            filenameProvider.AssertNotNull(nameof(filenameProvider));
            unifiedSearchFiltersStatePersisterFactory.AssertNotNull(nameof(unifiedSearchFiltersStatePersisterFactory));

            _logger = logger;
            _filenameProvider = filenameProvider;
            _unifiedSearchFiltersStatePersisterFactory = unifiedSearchFiltersStatePersisterFactory;
        }

        /// <summary>
        /// A null subcategory is allowed and goes to the filename function unchanged. A new
        /// persister comes from the factory on every call, with no caching.
        /// </summary>
        public IUnifiedSearchFiltersStatePersister GetUnifiedSearchFiltersStatePersister(ISubcategory subcategory = null)
        {
            _logger.Debug("Creating UnifiedSearchFiltersStatePersister for subcategory " + subcategory.ToLogString());

            // The filename function alone decides which file backs the state, so two subcategories
            // that map to the same name share one persister file.
            var filename = _filenameProvider(subcategory);
            _logger.Debug("Creating Persister with name " + filename);

            return _unifiedSearchFiltersStatePersisterFactory(filename);
        }
    }
}

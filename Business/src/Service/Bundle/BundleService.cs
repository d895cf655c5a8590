/*
 * Reads bundles, and the documents linked to a bundle, from the current project's Realm database
 * and returns them as business entities. Each query runs inside ExecuteInRealmThreadAsync. There
 * the Realm objects are put into a list and converted under a conversion context that is disposed
 * before the lambda returns, so only unresolved entities leave that thread. Resolution then
 * happens in the async method, where all entities are resolved concurrently and Task.WhenAll
 * returns them in their original order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract;
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Document;
using Business.Contract.Service.Bundle;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Document;
using EntitySynchronizer.Extensions;
using Realms;

namespace Business.Service.Bundle
{
    internal class BundleService : AbstractProjectContextedService, IBundleService
    {
        #region Fields

        private readonly IEntityConverter<RealmBundle, IBundle> _bundleEntityConverter;
        private readonly IEntityConverter<RealmDocument, IDocumentFromRepository> _documentEntityConverter;

        #endregion

        #region Constructors

        public BundleService(Contract.Manager.IBusinessContextManager businessContextManager, ICurrentProjectContextProvider currentProjectContextProvider, INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService, IEntityConverter<RealmBundle, IBundle> bundleEntityConverter, IEntityConverter<RealmDocument, IDocumentFromRepository> documentEntityConverter) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            bundleEntityConverter.AssertNotNull(nameof(bundleEntityConverter));
            documentEntityConverter.AssertNotNull(nameof(documentEntityConverter));
            _bundleEntityConverter = bundleEntityConverter;
            _documentEntityConverter = documentEntityConverter;
        }

        #endregion

        #region Methods

        private List<IUnresolvedEntity<IBundle>> GetAllBundles(Realm realm)
        {
            // ToList runs the query at once, so conversion works on a materialized list inside the
            // realm thread.
            var bundles = realm.All<RealmBundle>().ToList();

            using (var conversionContext = ConversionContext.CreateNew())
            {
                // The final ToList must stay inside the using block: a lazy Select would run the
                // conversions after the conversion context had been disposed.
                return bundles.Select(t => _bundleEntityConverter.Convert(t, conversionContext)).ToList();
            }
        }

        /// <summary>
        /// Get all bundle stored in realm database
        /// </summary>
        public async Task<IEnumerable<IBundle>> GetAllBundlesAsync()
        {
            var unresolvedBundles = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(GetAllBundles);

            // Select is lazy; the resolve calls start only when Task.WhenAll enumerates the
            // sequence.
            var result = unresolvedBundles.Select(u => u.ResolveAsync());

            return await Task.WhenAll(result);
        }

        /// <summary>
        /// Get all child documents belong to the bundle
        /// </summary>
        /// <param name="bundle">Bundle to query documents</param>
        public async Task<IEnumerable<IDocumentFromRepository>> GetChildDocumentsAsync(IBundle bundle)
        {
            var unresolvedDocuments = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Documents are found through the RealmDocumentBundle link records whose BundleId
                // equals the given bundle's Id; a bundle with no links yields an empty result.
                var bundleDocuments = realm.All<RealmDocumentBundle>().Where(b => b.BundleId == bundle.Id).ToList();
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    // Each matching link record contributes its linked Document, converted under
                    // the one shared context, and ToList again finishes before the context is
                    // disposed.
                    return bundleDocuments.Select(t => _documentEntityConverter.Convert(t.Document, conversionContext)).ToList();
                }
            });

            var result = unresolvedDocuments.Select(u => u.ResolveAsync());

            return await Task.WhenAll(result);
        }

        #endregion
    }
}

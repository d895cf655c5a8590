/*
 * Reads documents of the current project from its Realm database and returns them as repository
 * document models. Each public method runs its query inside
 * ProjectRealmService.ExecuteInRealmThreadAsync and converts the matching RealmDocument objects
 * there with the injected converter under a fresh ConversionContext. Only after the realm callback
 * has returned does it await ResolveAsync on each converted result. Lists are materialized with
 * ToList before the conversion context is disposed, so no lazy query or conversion outlives the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Document;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Query;
using Realms;

namespace Business.Service.Document
{
    internal class DocumentRepositoryService : AbstractProjectContextedService, IDocumentRepositoryService
    {
        /// <summary>
        /// Turns a RealmDocument into an object whose ResolveAsync yields the
        /// IDocumentFromRepository; every query below goes through it.
        /// </summary>
        private readonly IEntityConverter<RealmDocument, IDocumentFromRepository> _documentEntityConverter;

        public DocumentRepositoryService(IBusinessContextManager businessContextManager, ICurrentProjectContextProvider currentProjectContextProvider, INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService, IEntityConverter<RealmDocument, IDocumentFromRepository> documentEntityConverter) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            // Fails fast on a missing converter; the base constructor receives the other
            // dependencies.
            documentEntityConverter.AssertNotNull(nameof(documentEntityConverter));

            this._documentEntityConverter = documentEntityConverter;
        }

        public async Task<IEnumerable<IDocumentFromRepository>> GetChildDocumentsAsync(IDocumentFromRepository document, bool includesHiddenFiles = false, bool recursive = false)
        {
            var result = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync((realm) =>
            {
                // Holds only the direct children, meaning documents whose ParentFolderId equals
                // the given document's Id, copied to a list so the optional steps below can
                // replace it.
                var filteredDocuments = realm.All<RealmDocument>().Where(d => d.ParentFolderId == document.Id).ToList();

                if (recursive)
                {
                    // Rebuilds the list so each child is followed by its own children when it is a
                    // folder; those added documents are not expanded further, so for A holding
                    // folder B holding folder C holding D, the result is B and C without D.
                    filteredDocuments = filteredDocuments.Aggregate(new List<RealmDocument>(), (acc, document) =>
                    {
                        acc.Add(document);
                        if (document.IsFolder)
                        {
                            acc.AddRange(
                                realm.All<RealmDocument>().Where(d => d.ParentFolderId == document.Id));
                        }

                        return acc;
                    }).ToList();
                }

                // Applied after the expansion, so a hidden folder is removed while any visible
                // children added above for it stay in the result.
                if (!includesHiddenFiles)
                {
                    filteredDocuments = filteredDocuments.Where(d => d.IsHidden == false).ToList();
                }

                using (var conversionContext = ConversionContext.CreateNew())
                {
                    // ToList runs the conversions while the conversion context is still open; a
                    // lazy Select would convert only after disposal.
                    return filteredDocuments.Select(d => _documentEntityConverter.Convert(d, conversionContext)).ToList();
                }
            });

            // Resolution runs outside the realm callback, all entities at once; Task.WhenAll keeps
            // the input order.
            return await Task.WhenAll(result.Select(u => u.ResolveAsync()));
        }

        public async Task<IDocumentFromRepository> GetDocumentFromIdAsync(string id)
        {
            var unresolvedEntity = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync((realm) =>
            {
                // Find looks the document up by its primary key.
                var entity = realm.Find<RealmDocument>(id);

                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return _documentEntityConverter.Convert(entity, conversionContext);
                }
            });

            return await unresolvedEntity.ResolveAsync();
        }

        public async Task<IReadOnlyList<IDocumentFromRepository>> GetDocumentsFromIdsAsync(IEnumerable<string> ids)
        {
            // An empty id sequence returns an empty list without entering the realm thread.
            if (!ids.Any())
            {
                return new List<IDocumentFromRepository>();
            }

            // The callback yields converted but unresolved entities, which are resolved together
            // here in query order.
            return await Task.WhenAll((await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync((realm) =>
            {
                // Matches every document whose Id appears in ids; ids with no match are simply
                // absent, so the result can be shorter than the input.
                var filteredDocuments = new ExtendedRealmQuery<RealmDocument>(realm)
                    .Where(rd => ids.Contains(rd.Id))
                    .ToList();

                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return filteredDocuments.Select(d => _documentEntityConverter.Convert(d, conversionContext)).ToList();
                }
            }))
                    .Select(u => u.ResolveAsync()));
        }

        public async Task<IEnumerable<IDocumentFromRepository>> GetDocumentsWithNameContainingAsync(string needle, bool includesFolder = false, bool includesHiddenFiles = false)
        {
            var result = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync((realm) =>
            {
                // Case-insensitive substring match on DisplayName, so a needle of "rep" matches
                // "Report".
                var filteredDocuments = realm.All<RealmDocument>().Where(d => QueryMethods.Contains(d.DisplayName, needle, StringComparison.OrdinalIgnoreCase));

                // Each optional filter narrows the same queryable; folders and hidden documents
                // are excluded unless their flag is true.
                if (!includesFolder)
                {
                    filteredDocuments = filteredDocuments.Where(d => d.IsFolder == false);
                }

                if (!includesHiddenFiles)
                {
                    filteredDocuments = filteredDocuments.Where(d => d.IsHidden == false);
                }

                // Materialized once inside the realm thread before conversion starts.
                var filteredDocumentList = filteredDocuments.ToList();

                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return filteredDocumentList.Select(d => _documentEntityConverter.Convert(d, conversionContext)).ToList();
                }
            });

            return await Task.WhenAll(result.Select(u => u.ResolveAsync()));
        }

        public async Task<IDocumentFromRepository> GetProjectHomeDocumentAsync()
        {
            var document = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync((realm) =>
            {
                // Holds the first folder whose ParentFolderId is null or empty, used as the root
                // in the next query.
                var rootDocumentId = realm.All<RealmDocument>().Where(x => string.IsNullOrEmpty(x.ParentFolderId) && x.IsFolder).FirstOrDefault();
                
                if (rootDocumentId == null)
                {
                    // Without a root folder the home cannot be located, so the call fails with a
                    // plain Exception.
                    throw new Exception("No root document found");
                }
                // The home is a visible folder whose FullPath is "/" and whose parent is either
                // null or the root found above; when several match, the first is taken.
                var projectHomeDocument = realm.All<RealmDocument>()
                        .Where(x => x.IsFolder && !x.IsHidden && x.FullPath == "/" && (x.ParentFolderId == null || x.ParentFolderId == rootDocumentId.Id)).FirstOrDefault();
                if (projectHomeDocument == null)
                {
                    throw new Exception("No project home document found");
                }
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return _documentEntityConverter.Convert(projectHomeDocument, conversionContext);
                }
            });

            return await document.ResolveAsync();
        }
    }
}

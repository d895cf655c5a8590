/*
 * Document manager for linked documents that prefers a copy already present in the current
 * project's resources. For both streaming and status it resolves the current user and project and
 * asks the project realm for a resource description of the document. When that resource exists, it
 * reads the resource or reports it as downloaded; otherwise the base manager decides. Id lookups
 * go to the linked-document service.
 */
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Business.Resource;
using Business.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Document;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.User;
using Business.Contract.Model.Project;
using Business.Contract.Service.Resource;

namespace Business.Manager.Document
{
    internal class LinkedDocumentDocumentManager : BaseDocumentManager<ILinkedDocument>, ILinkedDocumentDocumentManager
    {
        private readonly ILinkedDocumentService _linkedDocumentService;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IRealmEntityResourceIdentifier _resourceIdentifier;

        public LinkedDocumentDocumentManager(ILogger logger, IDocumentService documentService, IDocumentPersister documentPersister, ILinkedDocumentService linkedDocumentService, IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider, IRealmEntityResourceIdentifier resourceIdentifier) : base(logger, documentService, documentPersister)
        {
            linkedDocumentService.AssertNotNull(nameof(linkedDocumentService));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            resourceIdentifier.AssertNotNull(nameof(resourceIdentifier));

            _linkedDocumentService = linkedDocumentService;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _resourceIdentifier = resourceIdentifier;
        }

        public override async Task<Stream> GetDocumentStreamAsync(ILinkedDocument document)
        {
            // User and project are read fresh on each call, so the lookup uses whichever project
            // is current when the stream is requested.
            var user = _businessContextManager.CurrentUser;
            var project = _businessContextManager.CurrentProject;
            var projectContext = _projectContextProvider.GetProjectContext(user, project);
            var resourceDescription = GetResourceDescription(user, project, projectContext, document);

            // A null description means the realm holds neither a local linked document nor a
            // document needing sync for this id, so the base stream is used.
            if (resourceDescription != null)
            {
                // A description alone is not enough: the resource must also exist, otherwise the
                // base manager supplies the stream.
                if (projectContext.ResourceService.Exists(resourceDescription))
                {
                    return await projectContext.ResourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Read);
                }
            }

            return await base.GetDocumentStreamAsync(document);
        }

        /// <summary>
        /// Mirrors the stream lookup: a document that can already be read locally counts as
        /// downloaded.
        /// </summary>
        protected override DocumentStatus GetDocumentCurrentStatus(ILinkedDocument document)
        {
            // Same lookup as in GetDocumentStreamAsync; changing one without the other would let
            // the reported status and the stream source disagree.
            var user = _businessContextManager.CurrentUser;
            var project = _businessContextManager.CurrentProject;
            var projectContext = _projectContextProvider.GetProjectContext(user, project);
            var resourceDescription = GetResourceDescription(user, project, projectContext, document);

            if (resourceDescription != null)
            {
                if (projectContext.ResourceService.Exists(resourceDescription))
                {
                    return DocumentStatus.Downloaded;
                }
            }

            return base.GetDocumentCurrentStatus(document);
        }

        protected override Task<IReadOnlyList<ILinkedDocument>> GetDocumentsFromIdsAsync(IEnumerable<string> ids)
        {
            return _linkedDocumentService.GetDocumentsFromIdsAsync(ids);
        }

        /// <summary>
        /// Runs inside the project realm's thread callback, so the realm objects are found and read
        /// there and only the resulting description leaves it. A local linked document takes
        /// precedence: an id present both as a local linked document and as a document record uses
        /// the local one.
        /// </summary>
        private IResourceDescription GetResourceDescription(IUser user, IProject project, IProjectContext projectContext, IDocument document)
        {
            return projectContext.ProjectRealmService.ExecuteInRealmThread(realm =>
            {
                var localLinkedDocument = realm.Find<RealmLocalLinkedDocument>(document.Id);

                if (localLinkedDocument != null)
                {
                    return _resourceIdentifier.GetResourceDescription(localLinkedDocument, user, project);
                }
                else
                {
                    // Find returns null for an unknown id, in which case no description is
                    // returned.
                    var realmDocument = realm.Find<RealmDocument>(document.Id);

                    // A document record whose resource is not flagged NeedSync yields no
                    // description, leaving the result to the base manager.
                    if (realmDocument != null && realmDocument.DocumentResource.NeedSync)
                    {
                        return _resourceIdentifier.GetResourceDescription(realmDocument, user, project);
                    }
                }

                return null;
            });
        }
    }
}

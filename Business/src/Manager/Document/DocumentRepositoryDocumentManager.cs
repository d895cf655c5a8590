/*
 * Document manager for documents from the document repository. Documents are looked up by id
 * through the repository service, and status comes from the base manager except for folders.
 */
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Business.Contract.Service.Resource;
using Business.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Manager.Document
{
    internal class DocumentRepositoryDocumentManager : BaseDocumentManager<IDocumentFromRepository>, IDocumentRepositoryDocumentManager
    {
        private readonly IDocumentRepositoryService _documentRepositoryService;

        public DocumentRepositoryDocumentManager(ILogger logger, IDocumentService documentService, IDocumentPersister documentPersister, IDocumentRepositoryService documentRepositoryService) : base(logger, documentService, documentPersister)
        {
            documentRepositoryService.AssertNotNull(nameof(documentRepositoryService));

            _documentRepositoryService = documentRepositoryService;
        }

        protected override DocumentStatus GetDocumentCurrentStatus(IDocumentFromRepository document)
        {
            // Folders always report Unknown, so the base status logic only ever sees non-folder
            // documents.
            if (document.IsFolder)
            {
                return DocumentStatus.Unknown;
            }

            return base.GetDocumentCurrentStatus(document);
        }

        protected override Task<IReadOnlyList<IDocumentFromRepository>> GetDocumentsFromIdsAsync(IEnumerable<string> ids)
        {
            // Id lookup goes straight to the repository service, and the task is returned without
            // awaiting, so its result and any fault pass through unchanged.
            return _documentRepositoryService.GetDocumentsFromIdsAsync(ids);
        }
    }
}

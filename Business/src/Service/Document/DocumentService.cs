/*
 * Downloads a document's file for the current project. It asks the REST API for the document's
 * info, then passes the returned download link, the destination stream factory and the
 * cancellation token to the downloader service. The handle comes straight from the downloader, and
 * the class keeps no state beyond its injected services.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Document;
using Common.Extension;
using Data.RestApi.Contract.Model.Project;
using Data.RestApi.Contract.Service.Document;
using Common.Http.Contract;

namespace Business.Service.Document
{
    internal class DocumentService : IDocumentService
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IRestApiDocumentService _restApiDocumentService;
        private readonly IDocumentDownloaderService _documentDownloaderService;

        public DocumentService(IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider, IRestApiDocumentService restApiDocumentService, IDocumentDownloaderService documentDownloaderService)
        {
            // Each dependency is checked at construction, so a missing registration fails before
            // any download is attempted.
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            restApiDocumentService.AssertNotNull(nameof(restApiDocumentService));
            documentDownloaderService.AssertNotNull(nameof(documentDownloaderService));

            _businessContextManager = businessContextManager;
            _restApiDocumentService = restApiDocumentService;
            _documentDownloaderService = documentDownloaderService;
        }

        public async Task<IDownloadHandle> DownloadDocumentAsync(IDocument document, Func<Stream> destinationStream, CancellationToken? cancellationToken = null)
        {
            document.AssertNotNull(nameof(document));
            destinationStream.AssertNotNull(nameof(destinationStream));

            // The lookup uses the project that is current at call time together with the document
            // Id.
            var documentInfo = await _restApiDocumentService.GetDocumentInfoAsync(_businessContextManager.CurrentProject.Code, document.Id);

            // FileDownloadLink must be an absolute URI string, since new Uri(string) throws
            // otherwise; the cancellation token, possibly null, is passed through unchanged.
            return _documentDownloaderService.DownloadDocument(new Uri(documentInfo.FileDownloadLink), destinationStream, cancellationToken, true);
        }
    }
}

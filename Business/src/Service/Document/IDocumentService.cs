/*
 * Starts a document download that writes into a stream obtained from the given factory, and
 * returns a download handle; the cancellation token is optional.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Model.Document;
using Common.Http.Contract;

namespace Business.Service.Document
{
    internal interface IDocumentService
    {
        Task<IDownloadHandle> DownloadDocumentAsync(
            IDocument document,
            Func<Stream> destinationStream,
            CancellationToken? cancellationToken = default
        );
    }
}

namespace Business.Contract.Manager.Document
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Common.Contract;
    using Common.Http.Contract;
    using Model.Document;
    using System.IO;

    /// <summary>
    /// Manages local copies of documents: their status, downloads, streams and deletion.
    /// </summary>
    public interface IDocumentManager<TDocument> where TDocument : IDocument
    {
        /// <summary>
        /// Gets document status.
        /// </summary>
        /// <param name="document">
        /// Document on which to get the document status.
        /// </param>
        /// <returns>
        /// The document status state.
        /// </returns>
        IObservable<DocumentStatus> GetDocumentStatus(TDocument document);

        /// <summary>
        /// Get download handle, that can be used to handle the document downloads.
        /// </summary>
        /// <param name="document">
        /// Document to get download handle for.
        /// </param>
        /// <returns>
        /// The download handle.
        /// </returns>
        IDownloadHandle GetDocumentDownloadHandle(TDocument document);

        /// <summary>
        /// Queue download on the specified document.
        /// </summary>
        /// <param name="document">
        /// Document that should be queued to download.
        /// </param>
        /// <param name="cancellationToken">
        /// Cancellation token that could be used to interrupt the download process.
        /// </param>
        /// <returns>
        /// The download handle.
        /// </returns>
        Task<IDownloadHandle> DownloadAsync(TDocument document, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Get stream the for specified document.
        /// </summary>
        /// <param name="document">
        /// Document to get the stream for.
        /// </param>
        /// <returns>
        /// The document input stream.
        /// </returns>
        Task<Stream> GetDocumentStreamAsync(TDocument document);

        /// <summary>
        /// Deletes an manged document and metadata.
        /// </summary>
        /// <param name="document"></param>
        /// <returns>Whether a document was deleted or not.</returns>
        Task<bool> DeleteManagedDocument(TDocument document);

        /// <summary>
        /// Get a document observable sequence containing <p>TDocument</p> instances.
        /// </summary>
        /// <param name="fileFormatTypeFilter">
        /// File format type filter to filter on.
        /// </param>
        /// <returns>
        /// The <see cref="IObservable{TDocument}"/>containing documents including
        /// their meta-data, i.e. <see cref="DocumentStatus"/>.
        /// </returns>
        IObservable<IEnumerable<TDocument>> ObserveDownloadedDocuments(IEnumerable<FileFormatType> fileFormatTypeFilter = null);
    }
}

using Business.Contract.Model.Document;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Document
{
    /// <summary>
    /// This interface represents document downloader service.
    /// </summary>
    /// <typeparam name="TDocument">Document type</typeparam>
    public interface IDocumentDownloaderService<TDocument> where TDocument : Business.Contract.Model.Document.IDocument
    {
        /// <summary>
        /// Downloads documents asynchronously.
        /// </summary>
        /// <param name="documents">Documents</param>
        Task DownloadDocumentsAsync(params TDocument[] documents);
    }
}

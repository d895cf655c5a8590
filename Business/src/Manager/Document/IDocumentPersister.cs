using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Document;

namespace Business.Manager.Document
{
    /// <summary>
    /// Stores downloaded documents on disk and reports what is stored.
    /// </summary>
    internal interface IDocumentPersister
    {
        bool          IsPersisted(IDocument document);

        IDocumentInfo GetPersistedDocumentInfo(IDocument document);

        IEnumerable<IDocumentInfo> GetAllPersistedDocumentInfos();

        /// <summary>
        /// The caller owns the returned stream and must dispose it to finish the write.
        /// </summary>
        Stream GetDocumentWritableStream(IDocument document);

        /// <summary>
        /// Deleted the persisted document from disk.
        /// </summary>
        /// <param name="document">The document to be deleted.</param>
        /// <returns>A boolean, indicating if the document was deleted.</returns>
        /// Return true if the document's persisted location doesn't exist anymore after execution
        /// of this function; otherwise, return false.
        Task<bool> DeletePersistedDocument(IDocument document);
    }
}

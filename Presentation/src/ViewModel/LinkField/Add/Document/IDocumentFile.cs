using System;
using System.IO;
using System.Threading.Tasks;
using Common.Contract;

namespace Presentation.ViewModel.LinkField.Add.Document
{
    /// <summary>
    /// Describe a document file information that provides operation to manipulate the data.
    /// </summary>
    public interface IDocumentFile : IDisposable
    {
        /// <summary>
        /// The name of the document file
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The format of the document file
        /// </summary>
        FileFormatType FileFormat { get; }

        /// <summary>
        /// Length of the document file
        /// </summary>
        long? FileLength { get; }

        /// <summary>
        /// The document file path.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Get the document stream
        /// </summary>
        Stream GetDocumentStream();

        /// <summary>
        /// Get the document thumbnail.
        /// </summary>
        Task<Stream> GetDocumentThumbnailAsync();
    }
}

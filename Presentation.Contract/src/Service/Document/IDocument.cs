using System;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Document
{
    /// <summary>
    /// This interface represents the smallest document unit and is used as a wrapper for <see cref="Business.Contract.Model.Document.IDocument" /> object.
    /// </summary>
    public interface IDocument
    {
        /// <summary>
        /// Gets the file name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the file size in bytes.
        /// </summary>
        long Length { get; }

        /// <summary>
        /// Gets the created date.
        /// </summary>
        DateTime CreatedDate { get; }

        /// <summary>
        /// Opens the document as a stream and returns it asynchronously as a <see cref="Task"/>.
        /// </summary>
        /// <returns><see cref="Task"/> representing the document as a <see cref="Stream"/>.</returns>
        Task<Stream> OpenReadAsync();

        /// <summary>
        /// Gets the file thumbnail as stream and returns it asynchronously as a <see cref="Task"/>.
        /// </summary>
        /// <returns><see cref="Task"/> representing the file thumbnail as a <see cref="Stream"/>.</returns>
        Task<Stream> GetFileThumbnailAsync();
    }
}

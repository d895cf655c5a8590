/*
 * Combines two objects into one document file: name, format, length, path, content stream and
 * thumbnail all come from the second, plain document file, while deletion goes to the first,
 * deletable one. Disposing the decorator disposes both wrapped objects, the deletable one first
 * and then the document file.
 */
using System.IO;
using System.Threading.Tasks;
using Common.Contract;
using Common.Extension;
using Presentation.ViewModel.LinkField.Add.Document;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add
{
    public class DeletableDocumentFileDecorator : IDeletableDocumentFile
    {
        private readonly IDeletableDocumentFile _originalDeletableDcoumentFile;
        private readonly IDocumentFile _documentFile;

        public DeletableDocumentFileDecorator(IDeletableDocumentFile originalDeletableDcoumentFile, IDocumentFile documentFile)
        {
            originalDeletableDcoumentFile.AssertNotNull(nameof(originalDeletableDcoumentFile));

            _originalDeletableDcoumentFile = originalDeletableDcoumentFile;
            _documentFile = documentFile;
        }

        public string Name => _documentFile.Name;
        public FileFormatType FileFormat => _documentFile.FileFormat;
        public long? FileLength => _documentFile.FileLength;
        public string FilePath => _documentFile.FilePath;
        /// <summary>
        /// Deletion acts on the first wrapped file, not on the file whose name and path this object
        /// reports.
        /// </summary>
        public Task DeleteFileAsync() => _originalDeletableDcoumentFile.DeleteFileAsync();

        public Stream GetDocumentStream() => _documentFile.GetDocumentStream();
        public Task<Stream> GetDocumentThumbnailAsync() => _documentFile.GetDocumentThumbnailAsync();

        public void Dispose()
        {
            _originalDeletableDcoumentFile.Dispose();
            _documentFile.Dispose();
        }
    }
}

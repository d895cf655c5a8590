/*
 * Base for a document being linked that lives in a file on disk. Subclasses call InitWithFilePath
 * once the path is known; it records the path and format, reads the size and sets a default name.
 * Content and a 200×200 thumbnail are then read from that path on demand, and disposal is left to
 * subclasses.
 */
using System.IO;
using ApplicationService.Contract.File;
using Common.Contract;
using Common.Extension;
using Presentation.ViewModel.LinkField.Add.Document;
using System.Threading.Tasks;
using System.Drawing;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document
{
    public abstract partial class BaseDocumentFile : IDocumentFile
    {
        private readonly IFileThumbnailService _fileThumbnailService;

        protected BaseDocumentFile(IFileThumbnailService fileThumbnailService)
        {
            fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
            _fileThumbnailService = fileThumbnailService;
        }

        public string Name { get; set; }
        public FileFormatType FileFormat { get; protected set; }
        public long? FileLength { get; protected set; }
        public string FilePath { get; protected set; }

        /// <summary>
        /// Opens a new read stream on each call, and the caller owns it.
        /// </summary>
        public Stream GetDocumentStream() => File.OpenRead(FilePath);

        public Task<Stream> GetDocumentThumbnailAsync() => _fileThumbnailService.GenerateThumbnailAsync(FilePath, new Size(200,200), FileFormat);

        protected void InitWithFilePath(string filePath, FileFormatType fileFormatType)
        {
            FilePath = filePath;
            FileFormat = fileFormatType;
            // FileInfo.Length throws if the file does not exist, so the path must point at an
            // existing file.
            FileLength = new FileInfo(filePath).Length;
            // A name set earlier is kept; otherwise "C:\tmp\report.pdf" gives "report".
            if (string.IsNullOrEmpty(Name))
            {
                Name = Path.GetFileNameWithoutExtension(filePath);
            }
        }

        public abstract void Dispose();
    }
}

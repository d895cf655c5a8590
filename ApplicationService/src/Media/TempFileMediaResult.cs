/*
 * Base for a media result whose content lives in a temporary file. It copies media type and format
 * from the source result and otherwise delegates path, streams and disposal to the temp file.
 */
namespace ApplicationService.Media
{
    using System.IO;
    using ApplicationService.Contract.Media;
    using ApplicationService.Contract.File;
    using Common.Contract;
    using ApplicationService.Contract.Extension.File;

    internal abstract class TempFileMediaResult<TMediaResult> : IMediaResult, ITempFile where TMediaResult : IMediaResult
    {
        private readonly ITempFile _tempFile;

        public TempFileMediaResult(TMediaResult mediaResult, ITempFile tempFile)
        {
            this.MediaType = mediaResult.MediaType;
            this.FileFormatType = mediaResult.FileFormatType;
            this._tempFile = tempFile;
        }

        public MediaType MediaType { get; }

        public FileFormatType FileFormatType { get; }

        /// <summary>
        /// Read from disk on every access, so it needs the file to still exist.
        /// </summary>
        public long? Length => new FileInfo(_tempFile.FilePath).Length;

        public string FilePath => this._tempFile.FilePath;

        public bool WillBeDeletedWhenDisposed => this._tempFile.WillBeDeletedWhenDisposed;

        /// <summary>
        /// Whether the file is deleted here depends on the temp file, as WillBeDeletedWhenDisposed
        /// reports.
        /// </summary>
        public void Dispose()
        {
            this._tempFile.Dispose();
        }

        public Stream GetStream()
        {
            // Each call opens a new read stream, which the caller must dispose.
            return this._tempFile.OpenRead();
        }
    }
}

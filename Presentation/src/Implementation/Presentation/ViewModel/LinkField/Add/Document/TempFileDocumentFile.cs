/*
 * Document file backed by a temporary file that it holds and disposes. It is set up either from a
 * stream, which is first copied into a new temp file, or from an existing temp file, and the base
 * class then records that file's path, format and size.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using Common.Contract;
using Common.EnumConverter;
using Common.Extension;
using Presentation.ViewModel.LinkField.Add.Document;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document
{
    public class TempFileDocumentFile : BaseDocumentFile
    {
        private ITempFile _tempFile;

        public TempFileDocumentFile(IFileThumbnailService fileThumbnailService) : base(fileThumbnailService)
        {
        }

        public ITempFile TempFile => _tempFile;

        public async Task InitWithStreamAsync(IFileService fileService, Stream stream, string fileExtension)
        {
            fileService.AssertNotNull(nameof(fileService));

            // The temp file name is a new GUID with the given extension, and the format comes from
            // that same extension.
            InitWithTempFile(await fileService.CreateTempFileFromStreamAsync(stream, () => Path.ChangeExtension(Guid.NewGuid().ToString(), fileExtension), true), fileExtension.FromExtension());
        }

        public void InitWithTempFile(ITempFile tempFile, FileFormatType fileFormatType)
        {
            _tempFile = tempFile;

            InitWithFilePath(tempFile.FilePath, fileFormatType);
        }

        public override void Dispose()
        {
            _tempFile?.Dispose();
            // Cleared so that a second Dispose does nothing.
            _tempFile = null;
        }
    }
}

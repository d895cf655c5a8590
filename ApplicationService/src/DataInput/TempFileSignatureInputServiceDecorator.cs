/*
 * Wraps a signature input service so that the captured signature arrives as a temporary image file
 * instead of raw data. Clear and cancel results pass straight through, and a set result without
 * data stays empty. Otherwise the bytes are written to a temp file whose format is detected from
 * the content. The returned result owns that file: disposing it disposes the temp file, which was
 * created to be deleted on disposal.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Extension.File;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.Contract;
using Common.EnumConverter;
using Common.Extension;
using Common.Helper;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.DataInput
{
    public class TempFileSignatureInputServiceDecorator : ITempFileSignatureInputService
    {
        private readonly ISignatureInputService _signatureInputService;
        private readonly IFileService _fileService;

        public TempFileSignatureInputServiceDecorator(ISignatureInputService signatureInputService,
                                                      IFileService fileService)
        {
            _signatureInputService = signatureInputService;
            _fileService = fileService;

            signatureInputService.AssertNotNull(nameof(signatureInputService));
            fileService.AssertNotNull(nameof(fileService));
        }

        public async Task<DataInputResult<ITempFileSignatureResult>> InputSignatureAsync(SignatureInputConfiguration configuration)
        {
            var result = await _signatureInputService.InputSignatureAsync(configuration);
            if (result.Action == DataInputResultAction.Clear)
            {
                return DataInputResult<ITempFileSignatureResult>.Clear;
            }
            if (result.Action == DataInputResultAction.Cancel)
            {
                return DataInputResult<ITempFileSignatureResult>.Cancel;
            }
            if (result.Action == DataInputResultAction.Set
                && result.Value == null)
            {
                return DataInputResult<ITempFileSignatureResult>.Set(null);
            }

            // result.Value is wrapped twice, once as the stream copied into the file and once
            // through a factory, so format detection reads from its own stream rather than from
            // the one being copied.
            using var signatureStream = new MemoryStream(result.Value!);
            var format = ImageHelper.GetFormat(() => new MemoryStream(result.Value!));
            // The name factory yields signature_ followed by a new GUID, which keeps repeated
            // captures from colliding, with the extension for the detected format.
            var tempFile = await _fileService.CreateTempFileFromStreamAsync(signatureStream,
                                                                            () => Path.ChangeExtension($"signature_{Guid.NewGuid()}", format.ToExtension()),
                                                                            deleteWhenDisposed: true);

            return DataInputResult<ITempFileSignatureResult>.Set(new TempFileSignatureResult(format, tempFile));
        }

        private class TempFileSignatureResult : ITempFileSignatureResult
        {
            private readonly ITempFile _tempFile;

            public MediaType MediaType => MediaType.Image;
            public FileFormatType FileFormatType { get; }
            /// <summary>
            /// Length queries the file system on every read, so it reflects the file's size at that
            /// moment.
            /// </summary>
            public long? Length => new FileInfo(_tempFile.FilePath).Length;
            public string FilePath => _tempFile.FilePath;
            public bool WillBeDeletedWhenDisposed => _tempFile.WillBeDeletedWhenDisposed;

            public TempFileSignatureResult(FileFormatType fileFormatType,
                                           ITempFile tempFile)
            {
                FileFormatType = fileFormatType;
                _tempFile = tempFile;
            }

            public void Dispose()
            {
                _tempFile.Dispose();
            }

            /// <summary>
            /// Each call opens a new read stream, which the caller owns and must dispose.
            /// </summary>
            public Stream GetStream()
            {
                return _tempFile.OpenRead();
            }
        }
    }
}

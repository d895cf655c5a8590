/*
 * Wraps a media library picker so that each picked photo or video is copied into its own temporary
 * file. The picked results are converted concurrently, keeping their order, into temp-file results
 * that carry the original name, media type and format. The originals are then disposed, so callers
 * read only the temp file copies, whose disposal is delegated to the temp file.
 */
namespace ApplicationService.Media
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using ApplicationService.Contract.Extension.File;
    using ApplicationService.Contract.File;
    using ApplicationService.Contract.Media;
    using Common.EnumConverter;
    using Common.Extension;

    /// <summary>
    /// Service that pick media and store it into a temporary file
    /// </summary>
    public class TempFileMediaLibraryServiceDecorator : ITempFileMediaLibraryService
    {
        private readonly IMediaLibraryService _mediaLibraryService;

        private readonly IFileService _fileService;

        /// <summary>
        /// Initializes a new instance of the <see cref="TempFileMediaLibraryServiceDecorator"/> class.
        /// </summary>
        /// <param name="mediaLibraryService">Decorated service</param>
        /// <param name="fileService">File service</param>
        public TempFileMediaLibraryServiceDecorator(IMediaLibraryService mediaLibraryService, IFileService fileService)
        {
            this._mediaLibraryService = mediaLibraryService;
            this._fileService = fileService;
            
            // Both dependencies are required; a null fails the assertion here.
            mediaLibraryService.AssertNotNull(nameof(mediaLibraryService));
            fileService.AssertNotNull(nameof(fileService));
        }

        /// <inheritdoc cref="ITempFileMediaLibraryService"/>
        public async Task<IEnumerable<ITempFilePickingMediaResult>> PickMediaAsync(MediaPickingConfiguration configuration)
        {
            // A null result from the picker, e.g. when nothing is picked, passes through as null
            // rather than an empty list.
            var results = await _mediaLibraryService.PickMediaAsync(configuration);
            if (results == null)
            {
                return null;
            }
            
            // Task.WhenAll keeps the input order, so the n-th temp result matches the n-th picked
            // item, and null items stay null.
            var tempFilePickingMediaResult = await Task.WhenAll(results.Select(CreateTempFilePickingResultAsync));

            // Originals are disposed only after every copy has completed, because each copy reads
            // from the original's stream.
            foreach (var result in results)
            {
                result?.Dispose();
            }

            return tempFilePickingMediaResult;
        }

        private Task<ITempFile> CopyToTempFileAsync(IMediaResult mediaResult)
        {
            // Names the file "media_" plus a new GUID, with the extension for the media format, so
            // concurrent copies never collide.
            return _fileService.CreateTempFileFromStreamAsync(
                mediaResult.GetStream(),
                fileNameFactory: () =>
                    Path.ChangeExtension($"media_{Guid.NewGuid()}", FileFormatTypeConverter.ToExtension(mediaResult.FileFormatType)));
        }

        private async Task<ITempFilePickingMediaResult> CreateTempFilePickingResultAsync(IPickingMediaResult result)
        {
            if (result == null)
            {
                return null;
            }
            
            // Only photo and video results are supported; any other type throws, which faults the
            // whole WhenAll.
            switch (result)
            {
                case IPickingPhotoResult photoResult:
                    return new TempFilePickingPhotoResult(photoResult, await CopyToTempFileAsync(result));
                case IPickingVideoResult videoResult:
                    return new TempFilePickingVideoResult(videoResult, await CopyToTempFileAsync(result));
                default:
                    throw new Exception($"Unsupported media result {result?.GetType().Name}");
            }            
        }

        /// <summary>
        /// Adds the picked item's Name to the temp file result so it still satisfies
        /// IPickingMediaResult.
        /// </summary>
        private abstract class TempPickingMediaResult<TMediaResult> : TempFileMediaResult<TMediaResult>, IPickingMediaResult where TMediaResult : IPickingMediaResult
        {
            protected TempPickingMediaResult(TMediaResult mediaResult, ITempFile tempFile) : base(mediaResult, tempFile)
            {
                this.Name = mediaResult.Name;
            }

            public string Name { get; }
        }

        /// <summary>
        /// Photo result backed by a temp file, exposed as the temp-file photo type.
        /// </summary>
        private class TempFilePickingPhotoResult : TempPickingMediaResult<IPickingPhotoResult>, ITempFilePickingPhotoResult
        {
            public TempFilePickingPhotoResult(IPickingPhotoResult mediaResult, ITempFile tempFile) : base(mediaResult, tempFile)
            {
            }
        }
        
        /// <summary>
        /// Video result backed by a temp file, exposed as the temp-file video type.
        /// </summary>
        private class TempFilePickingVideoResult : TempPickingMediaResult<IPickingVideoResult>, ITempFilePickingVideoResult
        {
            public TempFilePickingVideoResult(IPickingVideoResult mediaResult, ITempFile tempFile) : base(mediaResult, tempFile)
            {
            }
        }
    }
}

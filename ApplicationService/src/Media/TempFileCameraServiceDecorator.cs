/*
 * Wraps a camera service so that each captured photo or video comes back together with a temporary
 * file that holds a copy of its stream. Each public method awaits the inner service, returns null
 * when it gets null, picks a wrapper by the runtime type of the result, and copies the result's
 * stream into a temp file through the file service. The inner result is disposed when its using
 * block ends, after the copy has been awaited. Any result type that a method does not handle
 * causes a plain Exception naming that type.
 */
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.EnumConverter;
using Common.Extension;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.Media
{
    /// <summary>
    /// Stateless apart from the two injected services, so concurrent calls share nothing but them.
    /// </summary>
    public class TempFileCameraServiceDecorator : ITempFileCameraService
    {
        private readonly ICameraService _cameraService;

        private readonly IFileService _fileService;

        public TempFileCameraServiceDecorator(
            ICameraService cameraService,
            IFileService fileService)
        {
            _cameraService = cameraService;
            _fileService = fileService;

            cameraService.AssertNotNull(nameof(cameraService));
            fileService.AssertNotNull(nameof(fileService));
        }

        public async Task<ITempFileCameraResult> CaptureMediaAsync(
            PhotoCaptureConfiguration photoConfiguration,
            VideoCaptureConfiguration videoConfiguration)
        {
            // The using block ends only after the awaited copy finishes, so the stream is read
            // before the inner result is disposed; a null result is allowed in a C# using and is
            // simply not disposed.
            using (var mediaResult = await _cameraService.CaptureMediaAsync(photoConfiguration, videoConfiguration))
            {
                if (mediaResult == null)
                {
                    return null;
                }

                // The photo case is tested first, so a result that implements both photo and video
                // interfaces is wrapped as a photo.
                switch (mediaResult)
                {
                    case IPhotoCameraResult photoCameraResult:
                        var tempFilePhotoResult = await MapToTempFileResultAsync(mediaResult);
                        return new TempFilePhotoCameraResult(photoCameraResult, tempFilePhotoResult);
                    case IVideoCameraResult videoCameraResult:
                        var tempFileVideoResult = await MapToTempFileResultAsync(mediaResult);
                        return new TempFileVideoCameraResult(videoCameraResult, tempFileVideoResult);
                    default:
                        throw new Exception($"Unsupported media result {mediaResult?.GetType().Name}");
                }
            }
        }

        /// <summary>
        /// Same flow as CaptureMediaAsync, but only a video result is accepted; a photo-only result
        /// reaches the default branch and throws.
        /// </summary>
        public async Task<ITempFileVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            using (var cameraResult = await _cameraService.CaptureVideoAsync(configuration))
            {
                if (cameraResult == null)
                {
                    return null;
                }

                switch (cameraResult)
                {
                    case IVideoCameraResult videoCameraResult:
                        var tempFile = await MapToTempFileResultAsync(cameraResult);
                        return new TempFileVideoCameraResult(videoCameraResult, tempFile);
                    default:
                        throw new Exception($"Unsupported media result {cameraResult?.GetType().Name}");
                }
            }
        }

        /// <summary>
        /// Same flow as CaptureMediaAsync, but only a photo result is accepted; a video-only result
        /// reaches the default branch and throws.
        /// </summary>
        public async Task<ITempFilePhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            using (var cameraResult = await _cameraService.TakePictureAsync(configuration))
            {
                if (cameraResult == null)
                {
                    return null;
                }

                switch (cameraResult)
                {
                    case IPhotoCameraResult photoCameraResult:
                        var tempFile = await MapToTempFileResultAsync(cameraResult);
                        return new TempFilePhotoCameraResult(photoCameraResult, tempFile);
                    default:
                        throw new Exception($"Unsupported media result {cameraResult?.GetType().Name}");
                }
            }
        }

        /// <summary>
        /// The file name is passed as a delegate, so a new GUID is built each time it is invoked;
        /// Path.ChangeExtension adds the dot when needed, so an extension of "jpg" or ".jpg" both
        /// give "camera_&lt;guid&gt;.jpg".
        /// </summary>
        private Task<ITempFile> MapToTempFileResultAsync(ICameraResult cameraResult)
        {
            return _fileService.CreateTempFileFromStreamAsync(cameraResult.GetStream(), () => Path.ChangeExtension($"camera_{Guid.NewGuid()}", cameraResult.FileFormatType.ToExtension()), true);
        }

        /// <summary>
        /// Nested wrappers only bind the shared TempFileMediaResult base to the photo or video
        /// result interface that the public methods return.
        /// </summary>
        private class TempFilePhotoCameraResult : TempFileMediaResult<IPhotoCameraResult>, ITempFilePhotoCameraResult
        {
            public TempFilePhotoCameraResult(IPhotoCameraResult mediaResult, ITempFile tempFile) : base(mediaResult, tempFile)
            {
            }
        }

        private class TempFileVideoCameraResult : TempFileMediaResult<IVideoCameraResult>, ITempFileVideoCameraResult
        {
            public TempFileVideoCameraResult(IVideoCameraResult mediaResult, ITempFile tempFile) : base(mediaResult, tempFile)
            {
            }
        }
    }
}

/*
 * Wraps a camera service so that photo results hand out a stream passed through
 * RotateAccordingToOrigin, while video capture is forwarded untouched. The wrapper defers the
 * rotation until the stream or its length is first read and then reuses that single rotated
 * stream. Disposing the wrapper disposes the inner result and, only if it was created, the rotated
 * stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using Common.Extension;
using Common.SkiaSharp.Extension;

namespace ApplicationService.Media
{
    public class ExifRotateCameraServiceDecorator : ICameraService
    {
        private readonly ICameraService _innerCameraService;

        public ExifRotateCameraServiceDecorator(ICameraService innerCameraService)
        {
            innerCameraService.AssertNotNull(nameof(innerCameraService));

            _innerCameraService = innerCameraService;
        }

        public async Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            var result = await _innerCameraService.TakePictureAsync(configuration);
            // A null result from the inner service is returned as is, without a wrapper.
            if (result != null)
            {
                return new PhotoResultDecorator(result);
            }

            return result;
        }

        public Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            return _innerCameraService.CaptureVideoAsync(configuration);
        }

        public async Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration)
        {
            var result = await _innerCameraService.CaptureMediaAsync(photoConfiguration, videoConfiguration);
            // Only photo media is wrapped; video results and null come back unchanged, so only
            // photos are rotated.
            if (result != null && result.MediaType == MediaType.Photo)
            {
                return new PhotoResultDecorator(result);
            }

            return result;
        }

        private class PhotoResultDecorator: IPhotoCameraResult
        {
            private readonly IMediaResult _photoResult;

            /// <summary>
            /// With the default Lazy mode the factory runs at most once, so rotation happens once
            /// per result even if several threads read the stream.
            /// </summary>
            private readonly Lazy<Stream> _decoratedStream;

            public PhotoResultDecorator(IMediaResult photoResult)
            {
                photoResult.AssertNotNull(nameof(photoResult));

                _photoResult = photoResult;

                _decoratedStream = new Lazy<Stream>(() =>
                {
                    var stream = _photoResult?.GetStream();

                    // If the inner result has no stream, the lazy value is null, so GetStream
                    // returns null and Length is null.
                    return stream?.RotateAccordingToOrigin();
                });
            }

            public MediaType MediaType => _photoResult.MediaType;

            public Common.Contract.FileFormatType FileFormatType => _photoResult.FileFormatType;

            /// <summary>
            /// Reading Length forces the rotation, because the length reported is that of the
            /// rotated stream, not the original.
            /// </summary>
            public long? Length => _decoratedStream.Value?.Length;

            /// <summary>
            /// Each call returns the same stream instance, so reading from it moves the position
            /// seen by later callers.
            /// </summary>
            public Stream GetStream()
            {
                return _decoratedStream.Value;
            }

            public void Dispose()
            {
                _photoResult.Dispose();

                // Checking IsValueCreated first avoids running the rotation just to dispose its
                // result.
                if (_decoratedStream.IsValueCreated)
                {
                    _decoratedStream.Value?.Dispose();
                }
            }
        }
    }
}

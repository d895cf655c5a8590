/*
 * Wraps a media library service so that every picked photo is returned inside a wrapper whose
 * stream has been passed through RotateAccordingToOrigin; other picked items are returned
 * unchanged. The wrapper rotates lazily on the first stream or length access and keeps that stream
 * for later calls. A null pick result from the inner service yields null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using Common.Extension;
using Common.SkiaSharp.Extension;

namespace ApplicationService.Media
{
    public class ExifRotateMediaLibraryServiceDecorator : IMediaLibraryService
    {
        private readonly IMediaLibraryService _innerMediaLibraryService;

        public ExifRotateMediaLibraryServiceDecorator(IMediaLibraryService innerMediaLibraryService)
        {
            innerMediaLibraryService.AssertNotNull(nameof(innerMediaLibraryService));

            _innerMediaLibraryService = innerMediaLibraryService;
        }

        public async Task<IEnumerable<IPickingMediaResult>> PickMediaAsync(MediaPickingConfiguration configuration)
        {
            var mediaResult = await _innerMediaLibraryService.PickMediaAsync(configuration);

            // ToList builds the sequence once, so enumerating the result several times yields the
            // same wrappers instead of new ones, each with its own lazy rotation.
            return mediaResult?.Select((r) =>
            {
                if (r is IPickingPhotoResult result)
                {
                    return new PhotoResultDecorator(result);
                }

                return r;
            })?.ToList();
        }

        private class PhotoResultDecorator : IPickingPhotoResult
        {
            private readonly IPickingPhotoResult _photoResult;

            private readonly Lazy<Stream> _decoratedStream;

            public PhotoResultDecorator(IPickingPhotoResult photoResult)
            {
                _photoResult = photoResult;

                // The rotation runs only when GetStream or Length is first used, and at most once.
                _decoratedStream = new Lazy<Stream>(() =>
                {
                    var stream = _photoResult?.GetStream();

                    return stream?.RotateAccordingToOrigin();
                });
            }

            public string Name => _photoResult.Name;

            public MediaType MediaType => _photoResult.MediaType;

            public Common.Contract.FileFormatType FileFormatType => _photoResult.FileFormatType;

            /// <summary>
            /// The length reported is that of the rotated stream, so reading it triggers the
            /// rotation.
            /// </summary>
            public long? Length => _decoratedStream.Value?.Length;

            public Stream GetStream()
            {
                return _decoratedStream.Value;
            }

            public void Dispose()
            {
                _photoResult.Dispose();

                // Disposes the rotated stream only if it was created, so disposal never runs the
                // rotation.
                if (_decoratedStream.IsValueCreated)
                {
                    _decoratedStream.Value?.Dispose();
                }
            }
        }
    }
}

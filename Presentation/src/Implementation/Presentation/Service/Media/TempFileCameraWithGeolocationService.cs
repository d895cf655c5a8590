/*
 * Takes a photo through the temp-file camera service while a geolocation capture service gathers a
 * location, then merges both into one result. CaptureAsync receives the camera call as a delegate
 * plus the configuration and returns the photo result with an optional geolocation result. The
 * returned object is disposable and passes disposal on to the photo result, so whoever holds the
 * returned value owns that photo result's lifetime.
 */
using ApplicationService.Contract.Geolocation;
using ApplicationService.Contract.Media;
using Common.Extension;
using Presentation.Contract.Service;
using Presentation.Contract.Service.Media;
using Presentation.Implementation.Presentation.Service.Geolocation;
using System;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Media
{
    public class TempFileCameraWithGeolocationService : ITempFileCameraWithGeolocationService
    {
        private readonly ICaptureWithGeolocationService _captureWithGeolocationService;
        private readonly ITempFileCameraService _cameraService;

        public TempFileCameraWithGeolocationService(
            ICaptureWithGeolocationService captureWithGeolocationService,
            ITempFileCameraService cameraService)
        {
            captureWithGeolocationService.AssertNotNull(nameof(captureWithGeolocationService));
            cameraService.AssertNotNull(nameof(cameraService));

            _captureWithGeolocationService = captureWithGeolocationService;
            _cameraService = cameraService;
        }

        /// <summary>
        /// A null geolocation result leaves Geolocation null and sets the status to Skipped. The
        /// photo result is stored unchanged.
        /// </summary>
        public async Task<ITempFileImageWithGeolocation> TakePictureWithGeolocationAsync(PhotoCaptureWithGeolocationConfiguration configuration)
        {
            var (photoCameraResult, resultWithGeolocation) = await _captureWithGeolocationService.CaptureAsync(
                ct => _cameraService.TakePictureAsync(configuration.PhotoCaptureConfiguration),
                configuration);

            return new TempFileImageWithGeolocation()
            {
                PhotoCameraResult = photoCameraResult,
                GeolocationCaptureStatus = resultWithGeolocation?.GeolocationCaptureStatus ?? GeolocationCaptureStatus.Skipped,
                Geolocation = resultWithGeolocation?.Geolocation
            };
        }

        /// <summary>
        /// Dispose releases only the photo result and does nothing when it is null. The geolocation
        /// data is left untouched.
        /// </summary>
        private class TempFileImageWithGeolocation : ITempFileImageWithGeolocation, IResultWithGeolocation, IDisposable
        {
            public ITempFilePhotoCameraResult PhotoCameraResult { get; set; }
            public GeolocationCaptureStatus GeolocationCaptureStatus { get; set; }
            public ILocation Geolocation { get; set; }

            public void Dispose()
            {
                this.PhotoCameraResult?.Dispose();
            }
        }
    }
}

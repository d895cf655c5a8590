/*
 * Takes a photo while a geolocation capture service gathers a location, then merges both into one
 * result. TakePictureWithGeolocationAsync passes the camera call to CaptureAsync as a delegate
 * along with the configuration. CaptureAsync returns a tuple of the photo result and an optional
 * geolocation result, which the method copies into a private result object.
 */
using Presentation.Contract.Service;
using Presentation.Contract.Service.Media;
using Presentation.Implementation.Presentation.Service.Geolocation;
using System.Threading.Tasks;
using ApplicationService.Contract.Geolocation;
using ApplicationService.Contract.Media;
using Common.Extension;

namespace Presentation.Implementation.Presentation.Service.Media
{
    public class CameraWithGeolocationService : ICameraWithGeolocationService
    {
        private readonly ICaptureWithGeolocationService _captureWithGeolocationService;
        private readonly ICameraService _cameraService;

        public CameraWithGeolocationService(
            ICaptureWithGeolocationService captureWithGeolocationService,
            ICameraService cameraService)
        {
            captureWithGeolocationService.AssertNotNull(nameof(captureWithGeolocationService));
            cameraService.AssertNotNull(nameof(cameraService));

            _captureWithGeolocationService = captureWithGeolocationService;
            _cameraService = cameraService;
        }

        /// <summary>
        /// If the geolocation part of the tuple is null, the status falls back to Skipped and
        /// Geolocation stays null. The photo result is passed through exactly as CaptureAsync
        /// returned it.
        /// </summary>
        public async Task<IImageWithGeolocation> TakePictureWithGeolocationAsync(PhotoCaptureWithGeolocationConfiguration configuration)
        {
            var (photoCameraResult, resultWithGeolocation) = await _captureWithGeolocationService.CaptureAsync(
                ct => _cameraService.TakePictureAsync(configuration.PhotoCaptureConfiguration),
                configuration);

            return new ImageWithGeolocation()
            {
                PhotoCameraResult = photoCameraResult,
                GeolocationCaptureStatus = resultWithGeolocation?.GeolocationCaptureStatus ?? GeolocationCaptureStatus.Skipped,
                Geolocation = resultWithGeolocation?.Geolocation
            };
        }

        /// <summary>
        /// Private result type that also implements IResultWithGeolocation. Its settable properties
        /// are filled once by the object initializer above.
        /// </summary>
        private class ImageWithGeolocation : IImageWithGeolocation, IResultWithGeolocation
        {
            public IPhotoCameraResult PhotoCameraResult { get; set; }
            public GeolocationCaptureStatus GeolocationCaptureStatus { get; set; }
            public ILocation Geolocation { get; set; }
        }
    }
}

/*
 * Merges the user's stored camera settings into each capture request before the request reaches
 * the inner camera service. Every method first fetches the settings and then rebuilds the photo
 * configuration, the video configuration or both through their builders. The rebuild copies the
 * caller's values and turns SaveToAlbum on when either the request or the settings ask for it. The
 * settings can therefore add saving to the album but can never switch it off.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using Common.Extension;
using Presentation.Contract.Service.Media;

namespace Presentation.Implementation.ApplicationService.Media
{
    public class ApplySettingsCameraServiceDecorator : ICameraService
    {
        private readonly ICameraService _innerCameraService;
        private readonly ICameraSettingsService _cameraSettingsService;

        public ApplySettingsCameraServiceDecorator(ICameraService innerCameraService,
            ICameraSettingsService cameraSettingsService)
        {
            innerCameraService.AssertNotNull(nameof(innerCameraService));
            cameraSettingsService.AssertNotNull(nameof(cameraSettingsService));

            _innerCameraService = innerCameraService;
            _cameraSettingsService = cameraSettingsService;
        }

        /// <summary>
        /// Photo settings apply to the photo configuration and video settings to the video one. For
        /// example, a request with SaveToAlbum false for both, combined with a stored
        /// SavePhotoToAlbum of true, yields a photo configuration with saving on and a video
        /// configuration with saving off.
        /// </summary>
        public async Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration)
        {
            // Settings are read on every call, so a change takes effect on the next capture.
            var settings = await _cameraSettingsService.GetSettingsAsync();

            return await _innerCameraService.CaptureMediaAsync(
                new PhotoCaptureConfiguration.Builder
                {
                    Camera = photoConfiguration.Camera,
                    Flash = photoConfiguration.Flash,
                    SaveToAlbum = photoConfiguration.SaveToAlbum || settings.SavePhotoToAlbum
                }.Build(),
                new VideoCaptureConfiguration.Builder
                {
                    Flash = videoConfiguration.Flash,
                    Camera = videoConfiguration.Camera,
                    MaxVideoDuration = videoConfiguration.MaxVideoDuration,
                    SaveToAlbum = videoConfiguration.SaveToAlbum || settings.SaveVideoToAlbum
                }.Build());
        }

        public async Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            var settings = await _cameraSettingsService.GetSettingsAsync();

            // Only Flash, Camera, MaxVideoDuration and SaveToAlbum are copied into the rebuilt
            // configuration; any other builder property keeps its builder default.
            return await _innerCameraService.CaptureVideoAsync(
                new VideoCaptureConfiguration.Builder
                {
                    Flash = configuration.Flash,
                    Camera = configuration.Camera,
                    MaxVideoDuration = configuration.MaxVideoDuration,
                    SaveToAlbum = configuration.SaveToAlbum || settings.SaveVideoToAlbum
                }.Build());
        }

        public async Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            var settings = await _cameraSettingsService.GetSettingsAsync();

            // The photo builder carries over Camera and Flash, and ORs SaveToAlbum with the stored
            // photo setting.
            return await _innerCameraService.TakePictureAsync(
                new PhotoCaptureConfiguration.Builder
                {
                    Camera = configuration.Camera,
                    Flash = configuration.Flash,
                    SaveToAlbum = configuration.SaveToAlbum || settings.SavePhotoToAlbum
                }.Build());
        }
    }
}

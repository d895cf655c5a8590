/*
 * Chooses the camera service at call time: each method first awaits the provider delegate and then
 * forwards the call to the service it returns. The provider is invoked again on every call, and
 * nothing is cached, so different calls can reach different services.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using Common.Extension;

namespace ApplicationService.Media
{
    public class RuntimeSelectorCameraServiceDecorator : ICameraService
    {
        private readonly Func<Task<ICameraService>> _cameraServiceProvider;

        public RuntimeSelectorCameraServiceDecorator(Func<Task<ICameraService>> cameraServiceProvider)
        {
            cameraServiceProvider.AssertNotNull(nameof(cameraServiceProvider));

            _cameraServiceProvider = cameraServiceProvider;
        }

        public async Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration)
        {
            // The inner await gets the service and the outer await gets its capture result.
            return await (await _cameraServiceProvider()).CaptureMediaAsync(photoConfiguration, videoConfiguration);
        }

        public async Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            return await (await _cameraServiceProvider()).CaptureVideoAsync(configuration);
        }

        public async Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            return await (await _cameraServiceProvider()).TakePictureAsync(configuration);
        }
    }
}

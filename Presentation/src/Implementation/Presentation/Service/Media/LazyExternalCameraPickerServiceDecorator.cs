/*
 * Defers creating the real picker service until a pick method is first called. Each method reads
 * Lazy.Value and forwards its arguments and the inner task unchanged. Building the inner service
 * and its dependencies is therefore postponed until a pick is needed.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using Common.Extension;
using Presentation.Contract.Service.Media;

namespace Presentation.Implementation.Presentation.Service.Media
{
    public class LazyExternalCameraPickerServiceDecorator : IExternalCameraPickerService
    {
        private readonly Lazy<IExternalCameraPickerService> _lazyInnerService;

        public LazyExternalCameraPickerServiceDecorator(
            Lazy<IExternalCameraPickerService> lazyInnerService
            )
        {
            lazyInnerService.AssertNotNull(nameof(lazyInnerService));
            _lazyInnerService = lazyInnerService;
        }
        /// <summary>
        /// Whichever method runs first triggers creation of the inner service, so any error from
        /// building it surfaces from that call.
        /// </summary>
        public Task<(IExternalCamera camera, ICameraEndpointService endpointService)> PickCameraAndEnpointAsync(Func<IExternalCamera, bool> cameraFilter = null, Func<ICameraEndpointService, bool> endpointFilter = null)
        {
            return _lazyInnerService.Value.PickCameraAndEnpointAsync(cameraFilter, endpointFilter);
        }

        public Task<IExternalCamera> PickCameraAsync(Func<IExternalCamera, bool> cameraFilter = null)
        {
            return _lazyInnerService.Value.PickCameraAsync(cameraFilter);
        }
    }
}

/*
 * Wraps an external camera service so that taking a picture through its equirectangular or
 * dual-fisheye endpoints shows a progress popup. GetExternalCameras rewrites each emitted camera
 * list, replacing every camera with a wrapper whose endpoint list has those two endpoint kinds
 * wrapped and leaves any other endpoint unchanged. The wrapped TakePictureAsync pushes a popup fed
 * by a subject and forwards the inner endpoint's progress to both the caller and the popup. It
 * pops the popup whether the capture succeeds or throws. Camera name, availability and change
 * notifications still come from the original camera.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using Common.Extension;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ExternalCamera
{
    public class ExternalCameraServiceDecorator : IExternalCameraService
    {
        private readonly IExternalCameraService _innerService;

        public ExternalCameraServiceDecorator(IExternalCameraService innerService)
        {
            innerService.AssertNotNull(nameof(innerService));
            _innerService = innerService;
        }

        public IObservable<IEnumerable<IExternalCamera>> GetExternalCameras()
        {
            // Each emission of the inner observable is projected, and ToList builds the wrappers
            // once per emission, so enumerating a result again reuses the same wrapper objects.
            return _innerService
                .GetExternalCameras()
                .Select(cameras => cameras.Select(DecorateExternalCamera).ToList());
        }

        private IExternalCamera DecorateExternalCamera(IExternalCamera externalCamera)
        {
            // Endpoints are wrapped eagerly, so the wrapper holds the endpoints the camera exposed
            // when the list was emitted.
            var cameraEndpointServices = externalCamera
                .CameraEndpointServices
                .Select(DecorateCameraEndpointService)
                .ToList();

            return new ExternalCameraDecorator(externalCamera)
            {
                CameraEndpointServices = cameraEndpointServices
            };
        }

        private ICameraEndpointService DecorateCameraEndpointService(ICameraEndpointService endpoint)
        {
            // Equirectangular is tested first: an endpoint implementing both interfaces gets the
            // equirectangular wrapper, which implements only that interface.
            if (endpoint is IEquirectangularPhotoTakingEndpointService equirectangularEndpointService)
            {
                return new EquirectangularPhotoTakingEndpointServiceDecorator(equirectangularEndpointService);
            }

            if (endpoint is IDualFishEyePhotoTakingEndpointService dualFishEyePhotoTakingEndpointService)
            {
                return new DualFishEyePhotoTakingEndpointServiceDecorator(dualFishEyePhotoTakingEndpointService);
            }

            // Any other endpoint type is passed through as-is and shows no popup.
            return endpoint;
        }

        private class ExternalCameraDecorator : IExternalCamera
        {
            private readonly IExternalCamera _camera;

            public ExternalCameraDecorator(IExternalCamera camera)
            {
                _camera = camera;
            }

            public string Name => _camera.Name;

            public bool IsAvailable => _camera.IsAvailable;

            /// <summary>
            /// Settable so DecorateExternalCamera can replace the inner camera's endpoints with the
            /// wrapped list; unlike the other members, it is not forwarded.
            /// </summary>
            public IEnumerable<ICameraEndpointService> CameraEndpointServices { get; set; }

            /// <summary>
            /// Handlers attach directly to the inner camera's event, so change notifications raised
            /// there reach subscribers of the wrapper.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add => _camera.PropertyChanged += value;
                remove => _camera.PropertyChanged -= value;
            }
        }

        private abstract class BasePhotoTakingEndpointServiceDecorator : IPhotoTakingEndpointService
        {
            private readonly IPhotoTakingEndpointService _endpointService;

            protected BasePhotoTakingEndpointServiceDecorator(IPhotoTakingEndpointService endpointService)
            {
                _endpointService = endpointService;
            }

            public string Name => _endpointService.Name;

            public async Task<IAsyncMediaResult> TakePictureAsync(IProgress<double> captureProgress = null)
            {
                // The subject bridges Progress callbacks into the observable the popup page
                // subscribes to.
                var progressSubject = new Subject<double>();
                var popup = CreatePage(progressSubject);

                // Awaiting the push ensures the popup is on screen before the inner capture
                // starts.
                await PopupNavigation.Instance.PushAsync(popup);

                try
                {
                    // A fresh Progress wraps the caller's reporter, which may be null, so each
                    // value goes to both the caller and the popup.
                    var result = await _endpointService.TakePictureAsync(new Progress<double>(p =>
                    {
                        captureProgress?.Report(p);
                        progressSubject.OnNext(p);
                    }));

                    // The popup is removed only after the inner capture has completed.
                    await PopupNavigation
                        .Instance
                        .PopAsync();

                    return result;
                }
                catch (Exception e)
                {
                    // The popup is also removed on failure so it does not stay on screen, then the
                    // exception is rethrown to the caller.
                    await PopupNavigation.Instance.PopAsync();

                    throw e;
                }
            }

            /// <summary>
            /// Virtual hook for supplying a different page; both subclasses here use this default.
            /// </summary>
            protected virtual PopupPage CreatePage(IObservable<double> captureProgress)
            {
                return new PhotoTakingEndpointServicePopupPage(captureProgress);
            }
        }

        /// <summary>
        /// Adds only the endpoint-kind interface, so the wrapper can still be found by type checks
        /// against that interface.
        /// </summary>
        private class EquirectangularPhotoTakingEndpointServiceDecorator : BasePhotoTakingEndpointServiceDecorator, IEquirectangularPhotoTakingEndpointService
        {
            public EquirectangularPhotoTakingEndpointServiceDecorator(IPhotoTakingEndpointService endpointService) : base(endpointService)
            {
            }
        }

        private class DualFishEyePhotoTakingEndpointServiceDecorator : BasePhotoTakingEndpointServiceDecorator, IDualFishEyePhotoTakingEndpointService
        {
            public DualFishEyePhotoTakingEndpointServiceDecorator(IPhotoTakingEndpointService endpointService) : base(endpointService)
            {
            }
        }
    }
}

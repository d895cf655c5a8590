/*
 * Builds an IExternalCamera for one OSC host by asking a controller made for that URI for the
 * camera's info and options. The endpoint services depend on those options. Dual fisheye capture
 * is offered for every discovered camera, and equirectangular capture only when on-device
 * stitching is reported. The returned adapter tracks availability by polling the camera state on a
 * timer whose lifetime follows its PropertyChanged subscriptions, and it publishes each poll
 * result through IsAvailable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Extension;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;

namespace ApplicationService.Media.ExternalCamera.OSC
{
    public class OSCSingleExternalCameraDiscoveryService : ISingleExternalCameraDiscoveryService
    {
        private readonly Uri _hostUri;
        private readonly Func<Uri, IOSCController> _oscControllerFactory;

        public OSCSingleExternalCameraDiscoveryService(Uri hostUri, Func<Uri, IOSCController> oscControllerFactory)
        {
            hostUri.AssertNotNull(nameof(hostUri));
            oscControllerFactory.AssertNotNull(nameof(oscControllerFactory));

            _hostUri = hostUri;
            _oscControllerFactory = oscControllerFactory;
        }

        public async Task<IExternalCamera> DiscoverAsync()
        {
            // Info and options are read in sequence on the same controller. If either request
            // fails, the exception propagates and no camera is returned.
            var oscController = _oscControllerFactory(_hostUri);
            var cameraInfo = await oscController.GetCameraInfoAsync();
            var cameraOption = await oscController.GetCameraOptionsAsync();

            var cameraServices = new List<ICameraEndpointService>
            {
                new OSCDualFishEyePictureTakingEndpointService(oscController)
            };

            if (cameraOption.PhotoStitchingSupport.Contains(PhotoStitching.OnDevice))
            {
                cameraServices.Add(new OSCEquirectangularPictureTakingEndpointService(oscController));
            }

            // Set before any handler can be attached, so this assignment raises no event.
            return new OSCCameraAdapter(oscController, cameraInfo, cameraOption, cameraServices)
            {
                IsAvailable = true
            };
        }

        /// <summary>
        /// Polls the camera while anything listens to its changes (the camera in use), and stops
        /// once the last listener lets it go.
        /// </summary>
        private class OSCCameraAdapter : IExternalCamera
        {
            private readonly IOSCController _oscController;
            private readonly ICameraInfo _cameraInfo;
            private readonly IImmutableCameraOptions _cameraOptions;
            private readonly IEnumerable<ICameraEndpointService> _cameraServices;
            /// <summary>
            /// Holds the keep-alive timer subscription while handlers are attached. Clear disposes
            /// it, and a later first handler creates a new one.
            /// </summary>
            private readonly CompositeDisposable _disposables;
            private bool _isAvailable;
            private PropertyChangedEventHandler _propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    // Only the first handler starts the timer, so several listeners share one
                    // polling subscription.
                    if (_propertyChanged == null)
                    {
                        _disposables.Add(SetupKeepAlive());
                    }

                    _propertyChanged += value;
                }
                remove
                {
                    _propertyChanged -= value;

                    // Removing the last handler clears the disposables, which stops the polling.
                    if (_propertyChanged == null)
                    {
                        _disposables.Clear();
                    }
                }
            }

            public OSCCameraAdapter(IOSCController oscController, ICameraInfo cameraInfo, IImmutableCameraOptions cameraOptions,
                IEnumerable<ICameraEndpointService> cameraServices)
            {
                _oscController = oscController;
                _cameraInfo = cameraInfo;
                _cameraOptions = cameraOptions;
                _cameraServices = cameraServices;

                _disposables = new CompositeDisposable();
            }

            public string Name => _cameraInfo.Model;

            public bool IsAvailable
            {
                get => _isAvailable;
                set
                {
                    _isAvailable = value;
                    // Raised on every assignment, including each poll that leaves the value
                    // unchanged.
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsAvailable)));
                }
            }

            public IEnumerable<ICameraEndpointService> CameraEndpointServices => _cameraServices;

            public IDisposable SetupKeepAlive()
            {
                // Every 5 seconds, starting after the first interval, fetches the camera state
                // only to test reachability and discards the reply. Any exception marks the camera
                // unavailable, and the next successful poll marks it available again.
                return Observable
                    .Interval(TimeSpan.FromSeconds(5))
                    .Subscribe(async _ =>
                    {
                        try
                        {
                            await _oscController.GetCameraStateAsync();

                            IsAvailable = true;
                        }
                        catch
                        {
                            IsAvailable = false;
                        }
                    });
            }
        }
    }
}

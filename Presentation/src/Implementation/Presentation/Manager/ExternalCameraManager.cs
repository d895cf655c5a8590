/*
 * Holds the selected external camera and photo-taking endpoint service as reactive properties, and
 * clears both once the selected camera reports that it is not available. The subscription is added
 * to the inherited Disposables, so it stops when the manager is disposed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using Common.Reactive;
using Presentation.Contract.Manager;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.Manager
{
    public class ExternalCameraManager : DisposableReactiveObject, IExternalCameraManager
    {
        [Reactive]
        public IExternalCamera? SelectedCamera { get; set; }
        
        [Reactive]
        public IPhotoTakingEndpointService? SelectedPhotoTakingEndpointService { get; set; }

        public ExternalCameraManager()
        {
            // When the selected camera is unavailable make sure to clear it
            this.WhenAnyValue(x => x.SelectedCamera.IsAvailable)
                .Where(x => !x)
                .Subscribe(_ =>
                {
                    // The endpoint service is cleared together with the camera, so no endpoint
                    // service stays selected without a camera.
                    SelectedPhotoTakingEndpointService = null;
                    SelectedCamera = null;
                })
                .DisposeWith(Disposables);
        }
    }
}

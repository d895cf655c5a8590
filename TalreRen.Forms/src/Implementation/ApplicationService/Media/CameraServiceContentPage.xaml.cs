/*
 * A Xamarin.Forms page that acts as the camera service. A capture request builds a camera view on
 * the main thread and places it full-size in the page's absolute layout. It then returns the view
 * model's task, which finishes when the view model handles the view's MediaCaptured or
 * MediaCaptureFailed events. The view model holds the current camera view and the capture
 * configurations. On a width or height change the page rebuilds the view, keeping its mode, lens
 * and flash, and moves the event handlers to the new view.
 */
using TalreRen.Forms.Controls;
using TalreRen.Forms.View.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using ApplicationService.Xamarin.Forms.Media;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CameraView = TalreRen.Forms.Controls.CameraView;

namespace TalreRen.Forms.Implementation.ApplicationService.Media
{
    public partial class CameraServiceContentPage : BaseContentPage<CameraServiceViewModel>, ICameraService, IServiceProvider<ICameraService>
    {
        private bool _cameraViewCloningInProgress = false;

        public CameraServiceContentPage(IImageService imageService) : base()
        {
            // The view model is created and bound before InitializeComponent, so bindings declared
            // in the XAML find it when the page is built.
            ViewModel = new CameraServiceViewModel(Navigation, imageService);
            BindingContext = ViewModel;
            InitializeComponent();
        }

        public ICameraService GetService()
        {
            return this;
        }

        public Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            // With OnlyOnRanToCompletion, a faulted or cancelled capture cancels this
            // continuation, so the returned task ends cancelled rather than carrying the capture's
            // exception. The cast yields null if the result is not a photo result.
            return CaptureMediaAsync(configuration, null).ContinueWith(t => t.Result as IPhotoCameraResult, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            return CaptureMediaAsync(null, configuration).ContinueWith(t => t.Result as IVideoCameraResult, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration)
        {
            // This throws at once, before any view is queued or any task is created.
            if (photoConfiguration == null && videoConfiguration == null)
            {
                throw new Exception("At least one of the parameter must be set");
            }

            // Building the view is only queued, so the view model's task below is started and
            // returned without waiting for the view to exist.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Null configurations are dropped. The photo one comes first, so when both are
                // set, the photo settings choose lens and flash and the mode is Photo.
                var cameraCaptureConfigurations = new List<ICameraCaptureConfiguration>(new ICameraCaptureConfiguration[] { photoConfiguration, videoConfiguration }).Where(c => c != null).ToArray();
                var cameraCaptureMode = photoConfiguration != null ? CameraCaptureMode.Photo : CameraCaptureMode.Video;

                GenerateAndInsertCameraView(cameraCaptureConfigurations, cameraCaptureMode);
            });

            return ViewModel.CaptureMediaAsync(photoConfiguration, videoConfiguration);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A resize rebuilds the preview, but only when a camera view exists and reports itself
            // available. It reuses the stored configurations and the current capture mode.
            if (propertyName == WidthProperty.PropertyName || propertyName == HeightProperty.PropertyName)
            {
                if (ViewModel.CameraView?.IsAvailable ?? false)
                {
                    GenerateAndInsertCameraView(ViewModel.CameraCaptureConfigurations, ViewModel.CameraView.CaptureMode);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel.CameraView != null)
            {
                // Removing before adding keeps each handler attached once, even if the page
                // appears several times. Removing a handler that is not attached has no effect.
                ViewModel.CameraView.MediaCaptured -= ViewModel.OnMediaCaptured;
                ViewModel.CameraView.MediaCaptureFailed -= ViewModel.OnMediaCaptureFailed;
                ViewModel.CameraView.MediaCaptured += ViewModel.OnMediaCaptured;
                ViewModel.CameraView.MediaCaptureFailed += ViewModel.OnMediaCaptureFailed;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (ViewModel.CameraView != null)
            {
                ViewModel.CameraView.MediaCaptured -= ViewModel.OnMediaCaptured;
                ViewModel.CameraView.MediaCaptureFailed -= ViewModel.OnMediaCaptureFailed;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.CancelCapturingTask();
            // Returning true consumes the back press, so the page is not popped here.
            return true;
        }

        private void GenerateAndInsertCameraView(ICameraCaptureConfiguration[] cameraCaptureConfigurations, CameraCaptureMode cameraCaptureMode)
        {
            _cameraViewCloningInProgress = true;

            var cameraCaptureConfiguration = cameraCaptureConfigurations.FirstOrDefault();

            // Only Rear maps to the back camera and only Flash.On turns flash on; any other value
            // gives Front or Off.
            var cameraOptions = cameraCaptureConfiguration.Camera == Camera.Rear ? CameraOptions.Back : CameraOptions.Front;
            var cameraFlashMode = cameraCaptureConfiguration.Flash == Flash.On ? CameraFlashMode.On : CameraFlashMode.Off;
            var currentCameraView = ViewModel.CameraView;

            // Settings of an existing view win over the configuration, so a rebuild after a resize
            // keeps the current mode, lens and flash.
            var cameraView = new CameraView()
            {
                CaptureMode = currentCameraView?.CaptureMode ?? cameraCaptureMode,
                CameraOptions = currentCameraView?.CameraOptions ?? cameraOptions,
                FlashMode = currentCameraView?.FlashMode ?? cameraFlashMode,
                VideoStabilization = true
            };

            // The old view is taken out of the layout and unsubscribed, so it can no longer
            // complete the view model's task.
            if (currentCameraView != null)
            {
                AbsoluteLayout.Children.Remove(currentCameraView);
                currentCameraView.MediaCaptured -= ViewModel.OnMediaCaptured;
                currentCameraView.MediaCaptureFailed -= ViewModel.OnMediaCaptureFailed;
            }

            // With SizeProportional, the width and height of 1 mean the full layout size, while
            // the position 0,0 stays absolute.
            AbsoluteLayout.SetLayoutBounds(cameraView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(cameraView, AbsoluteLayoutFlags.SizeProportional);

            AbsoluteLayout.Children.Add(cameraView);

            cameraView.MediaCaptured += ViewModel.OnMediaCaptured;
            cameraView.MediaCaptureFailed += ViewModel.OnMediaCaptureFailed;
            ViewModel.CameraView = cameraView;

            // The new view is added last and would cover everything, so the controls and the
            // cancel button are raised back above the preview.
            AbsoluteLayout.RaiseChild(ControlsContainer);
            AbsoluteLayout.RaiseChild(FloatingCancelButtonContainer);

            _cameraViewCloningInProgress = false;
        }
    }
}

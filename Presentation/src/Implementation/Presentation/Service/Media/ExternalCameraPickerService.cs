/*
 * Shows a modal picker of external cameras and returns the user's choice. Each pick method fills a
 * DynamicData SourceList from the camera service's stream, binds it to a read-only collection and
 * passes that collection to the injected view-model factory. It subscribes to the view model's
 * first action before presenting the modal, then awaits that action. It throws
 * TaskCanceledException unless the action is Set. The list binding, the camera subscription and
 * the view model are all added to a CompositeDisposable that the using declaration disposes when
 * the method exits.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using DynamicData;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Media;
using Presentation.Icon;
using Presentation.ViewModel.Picker.ExternalCamera;
using Presentation.Resources.i18n;
using System.Reactive.Subjects;
using System.Collections.ObjectModel;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using ApplicationService.Contract.DataInput;
using static Presentation.ViewModel.Picker.ExternalCamera.ExternalCameraPickerViewModel;

namespace Presentation.Implementation.Presentation.Service.Media
{
    public class ExternalCameraPickerService : IExternalCameraPickerService
    {
        private readonly IExternalCameraService _externalCameraService;
        private readonly INavigationService _navigationService;
        private readonly Func<
            ReadOnlyObservableCollection<ExternalCameraEndpointWrapper>, 
            ExternalCameraPickerViewModel.ExternalCameraPickerOptions?,
            ExternalCameraPickerViewModel> _externalCameraPickerViewModelFactory;

        public ExternalCameraPickerService(
            IExternalCameraService externalCameraService,
            INavigationService navigationService,
            Func<
            ReadOnlyObservableCollection<ExternalCameraEndpointWrapper>,
            ExternalCameraPickerViewModel.ExternalCameraPickerOptions?,
            ExternalCameraPickerViewModel> externalCameraPickerViewModelFactory)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            externalCameraService.AssertNotNull(nameof(externalCameraService));
            externalCameraPickerViewModelFactory.AssertNotNull(nameof(externalCameraPickerViewModelFactory));

            _externalCameraService = externalCameraService;
            _navigationService = navigationService;
            _externalCameraPickerViewModelFactory = externalCameraPickerViewModelFactory;
        }

        /// <summary>
        /// Builds one row per endpoint that passes endpointFilter, for each camera that passes
        /// cameraFilter. Example: two accepted cameras with three and one accepted endpoints give
        /// four rows, and a camera whose endpoints are all rejected gives none. The returned pair
        /// is the chosen row's camera and endpoint.
        /// </summary>
        public async Task<(IExternalCamera camera, ICameraEndpointService endpointService)> PickCameraAndEnpointAsync(Func<IExternalCamera, bool> cameraFilter = null, Func<ICameraEndpointService, bool> endpointFilter = null)
        {
            var presentationDismissalSubject = new BehaviorSubject<bool>(true);

            using var compositeDisposable = new CompositeDisposable();

            // Null filters become accept-all delegates so the loops below can call them without
            // null checks.
            if (cameraFilter == null)
            {
                cameraFilter = _ => true;
            }

            if (endpointFilter == null)
            {
                endpointFilter = (_) => true;
            }

            var externalCameraSourceList = new SourceList<ExternalCameraEndpointWrapper>();

            ReadOnlyObservableCollection<ExternalCameraEndpointWrapper> externalCameraSourceReadOnlyObservableCollection;
            // The bound collection is what the picker shows. Its subscription belongs to
            // compositeDisposable, so it stops updating once the method returns.
            externalCameraSourceList
                .Connect()
                .Bind(out externalCameraSourceReadOnlyObservableCollection)
                .Subscribe()
                .DisposeWith(compositeDisposable);

            // Each emission from GetExternalCameras replaces the whole list inside a single Edit.
            // DynamicData publishes the clear and the adds as one batch of changes.
            _externalCameraService.GetExternalCameras()
            .Subscribe((cameras) =>
            {
                externalCameraSourceList.Edit(l =>
                {
                    l.Clear();

                    foreach (var camera in cameras)
                    {
                        if (cameraFilter(camera))
                        {
                            // One camera wrapper is shared by all of that camera's endpoint rows.
                            // This lets the chosen row lead back to its camera through
                            // ExternalCameraWrapper.
                            var cameraWrapper = new ExternalCameraPickerViewModel.ExternalCameraWrapper(camera, IconFromExternalCamera(camera), camera.Name);
                            foreach (var endpoint in camera.CameraEndpointServices)
                            {
                                if (endpointFilter(endpoint))
                                {
                                    var endpointWrapper = new ExternalCameraPickerViewModel.ExternalCameraEndpointWrapper(cameraWrapper, endpoint, IconFromCameraEnpoint(endpoint), endpoint.Name);
                                    l.Add(endpointWrapper);
                                }
                            }
                        }
                    }
                });
            })
            .DisposeWith(compositeDisposable);

            // The view model is registered with compositeDisposable, so it is disposed on every
            // exit path, including a normal pick, a cancellation and an exception.
            var externalCameraPickerViewModel = _externalCameraPickerViewModelFactory(externalCameraSourceReadOnlyObservableCollection, ExternalCameraPickerOptions.From(
                true, 
                true, 
                Strings.ExternalCameraDiscoveryPickerViewTitle, 
                Strings.ExternalCameraDiscoveryPickerViewMessage,
                presentationDismissalSubject)
                )
            .DisposeWith(compositeDisposable);

            // The task is created before presenting so that an action emitted while
            // PresentModalAsync is still running is not missed. FirstAsync completes on the first
            // action only.
            var pickingTask = externalCameraPickerViewModel.ActionObservable.FirstAsync().ToTask();

            await _navigationService.PresentModalAsync(externalCameraPickerViewModel);

            var result = await pickingTask;

            // Any action other than Set, such as a dismissal, ends the call with
            // TaskCanceledException.
            if(result.Action != DataInputResultAction.Set)
            {
                throw new TaskCanceledException();
            }

            var endpointWrapper = result.Value;
            return (endpointWrapper.ExternalCameraWrapper.ExternalCamera, endpointWrapper.CameraEndpointService);
        }

        /// <summary>
        /// Builds one row per accepted camera and pairs it with the camera's first endpoint. Only
        /// the camera of the chosen row is returned.
        /// </summary>
        public async Task<IExternalCamera> PickCameraAsync(Func<IExternalCamera, bool> cameraFilter = null)
        {
            var presentationDismissalSubject = new BehaviorSubject<bool>(true);

            using var compositeDisposable = new CompositeDisposable();

            if (cameraFilter == null)
            {
                cameraFilter = _ => true;
            }

            var externalCameraSourceList = new SourceList<ExternalCameraEndpointWrapper>();

            ReadOnlyObservableCollection<ExternalCameraEndpointWrapper> externalCameraSourceReadOnlyObservableCollection;
            externalCameraSourceList
                .Connect()
                .Bind(out externalCameraSourceReadOnlyObservableCollection)
                .Subscribe()
                .DisposeWith(compositeDisposable);

            _externalCameraService.GetExternalCameras()
            .Subscribe((cameras) =>
            {
                externalCameraSourceList.Edit(l =>
                {
                    l.Clear();

                    foreach (var camera in cameras)
                    {
                        if (cameraFilter(camera))
                        {
                            var cameraWrapper = new ExternalCameraPickerViewModel.ExternalCameraWrapper(camera, IconFromExternalCamera(camera), camera.Name);
                            // The endpoint is null when the endpoint collection is null or empty,
                            // and the row is still added with that null endpoint.
                            var endpoint = camera.CameraEndpointServices?.FirstOrDefault();
                            var endpointWrapper = new ExternalCameraPickerViewModel.ExternalCameraEndpointWrapper(cameraWrapper, endpoint, IconFromExternalCamera(camera), camera.Name);
                            l.Add(endpointWrapper);
                        }
                    }
                });
            })
            .DisposeWith(compositeDisposable);

            var externalCameraPickerViewModel = _externalCameraPickerViewModelFactory(externalCameraSourceReadOnlyObservableCollection, ExternalCameraPickerOptions.From(
                true,
                true,
                Strings.ExternalCameraDiscoveryPickerViewTitle,
                Strings.ExternalCameraDiscoveryPickerViewMessage,
                presentationDismissalSubject)
                )
            .DisposeWith(compositeDisposable);

            var pickingTask = externalCameraPickerViewModel.ActionObservable.FirstAsync().ToTask();

            await _navigationService.PresentModalAsync(externalCameraPickerViewModel);

            var result = await pickingTask;

            if (result.Action != DataInputResultAction.Set)
            {
                throw new TaskCanceledException();
            }

            var endpointWrapper = result.Value;
            return endpointWrapper.ExternalCameraWrapper.ExternalCamera;
        }

        /// <summary>
        /// Returns the same wireless-camera icon for any camera.
        /// </summary>
        private static IFontBasedIcon IconFromExternalCamera(IExternalCamera camera) => MaterialDesignIconsHelper.FromCode("mdi-camera-wireless", true);

        /// <summary>
        /// The type tests run in order and the first match wins. An endpoint that implements both
        /// IPhotoTakingEndpointService and IPhotoStorageEndpointService gets the photo-taking icon.
        /// A null or unmatched endpoint gets the wireless-camera icon.
        /// </summary>
        private static IFontBasedIcon IconFromCameraEnpoint(ICameraEndpointService endpoint)
        {
            if (endpoint is IPhotoTakingEndpointService)
            {
                return MaterialDesignIconsHelper.FromCode("mdi-camera-wireless", true);
            }
            else if (endpoint is IPhotoStorageEndpointService)
            {
                return MaterialDesignIconsHelper.FromCode("mdi-photo-image", true);
            }
            else if (endpoint is IEquirectangularPhotoTakingEndpointService)
            {
                return MaterialDesignIconsHelper.FromCode("mdi-panorama-variant-outline", true);
            }
            else if (endpoint is IDualFishEyePhotoTakingEndpointService)
            {
                return MaterialDesignIconsHelper.FromCode("mdi-panorama-fisheye", true);
            }
            else if (endpoint is IVideoTakingEndpointService)
            {
                return MaterialDesignIconsHelper.FromCode("mdi-video", true);
            }
            else if (endpoint is IVideoStorageService)
            {
                return MaterialDesignIconsHelper.FromCode("mdi-video-image", true);
            }
            else
            {
                return MaterialDesignIconsHelper.FromCode("mdi-camera-wireless", true);
            }
        }
    }
}

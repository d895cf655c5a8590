/*
 * Builds the launch-pad shortcut that connects or disconnects an external camera. It tracks the
 * manager's selected endpoint service and selected camera, and maps each pair to a shortcut
 * stream. With no endpoint, the shortcut opens a picker and stores the chosen camera and endpoint.
 * With both set, the shortcut clears the endpoint. With only an endpoint, no shortcut appears.
 * Because the commands write back into the same manager properties, each connect or disconnect
 * re-triggers the mapping and swaps the shortcut.
 */
using System;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Media;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using ApplicationService.Contract.Navigation;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public class ExternalCameraProjectLaunchPadShortcutFactory : BaseProjectLaunchPadShortcutFactory
    {
        /// <summary>
        /// Holds the selection state that both drives which shortcut is shown and is written by the
        /// shortcut commands.
        /// </summary>
        private readonly IExternalCameraManager _externalCameraManager;
        private readonly IExternalCameraPickerService _externalCameraPickerService;

        public ExternalCameraProjectLaunchPadShortcutFactory(IEventTracker eventTracker, INavigationService navigationService, Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel> shortcutItemViewModelFactory, IExternalCameraManager externalCameraManager, IExternalCameraPickerService externalCameraPickerService) 
            : base(eventTracker, navigationService, shortcutItemViewModelFactory)
        {
            externalCameraManager.AssertNotNull(nameof(externalCameraManager));
            externalCameraPickerService.AssertNotNull(nameof(externalCameraPickerService));
            _externalCameraManager = externalCameraManager;
            _externalCameraPickerService = externalCameraPickerService;
        }

        public override IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            // Emits the current pair on subscription and again whenever either property changes.
            return _externalCameraManager.WhenAnyValue(m => m.SelectedPhotoTakingEndpointService, m => m.SelectedCamera)
                .Select(m =>
                {
                    var (selectedPhotoTakingEndpointService, selectedCamera) = m;

                    // The endpoint is checked first, so a camera that is still selected after a
                    // disconnect still gets the connect shortcut.
                    if (selectedPhotoTakingEndpointService == null)
                    {
                        return CreateStaticShortcut(Strings.ProjectLaunchPadShortcutItemExternalCameraDiscoveryTitle, MaterialDesignIconsHelper.FromCode("mdi-camera-wireless"), ReactiveCommand.CreateFromTask(async () =>
                        {
                            try
                            {
                                EventTracker.UserEvent("Connect to external camera");
                                // The filter offers only equirectangular photo-taking endpoints in
                                // the picker.
                                var x = await _externalCameraPickerService.PickCameraAndEnpointAsync(null, e => e is IEquirectangularPhotoTakingEndpointService);
                                var camera = x.camera;
                                var endpointService = x.endpointService;
                                // The camera is set before the endpoint. The first change emits a
                                // pair that still lacks an endpoint, so the connect shortcut stays
                                // until the next line. The as-cast yields null for an endpoint
                                // that is not an IPhotoTakingEndpointService, which also leaves
                                // the connect shortcut in place.
                                _externalCameraManager.SelectedCamera = camera;
                                _externalCameraManager.SelectedPhotoTakingEndpointService = endpointService as IPhotoTakingEndpointService;
                            }
                            catch (OperationCanceledException)
                            {
                                // Ignore
                            }
                        }));
                    }

                    // Both values are set here. The title reads the camera name from the manager
                    // at the moment this shortcut is built.
                    if (selectedCamera != null)
                    {
                        return CreateStaticShortcut(
                            string.Format(Strings.ProjectLaunchPadShortcutItemExternalCameraDisconnectTitle, _externalCameraManager.SelectedCamera?.Name),
                            MaterialDesignIconsHelper.FromCode("mdi-camera-off"),
                            ReactiveCommand.Create(() =>
                            {
                                EventTracker.UserEvent("Disconnect External camera");
                                // Only the endpoint is cleared, which sends the stream back to the
                                // connect branch while SelectedCamera keeps its value.
                                _externalCameraManager.SelectedPhotoTakingEndpointService = null;
                            }));
                    }

                    // Reached when an endpoint is selected but no camera is.
                    return CreateNoItemObservable();
                })
                .Switch();
        }
    }
}

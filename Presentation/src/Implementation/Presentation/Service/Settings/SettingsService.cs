/*
 * Combines settings from several separate services into one Settings object, and splits such an
 * object back into those services when saving. GetSettingsAsync awaits each source in turn, with
 * ConfigureAwait(false), and also reads the server base URL and the current project's
 * synchronization options. SaveAsync assigns the server URL at once, then awaits the camera, item
 * detail, drawing and NFC saves in that order. It writes back neither the synchronization options
 * nor the NFC support flag.
 */
using Business.Contract.Service.Project.Synchronization;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Drawing;
using Presentation.Contract.Service.Item.Detail;
using Presentation.Contract.Service.Media;
using Presentation.Contract.Service.Media.NFC;
using Presentation.Contract.Service.Settings;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Settings
{
    public class SettingsService : ISettingsService
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly IProjectManager _projectManager;
        private readonly IProjectSynchronizationService _projectSynchronizationService;
        private readonly ICameraSettingsService _cameraSettingsService;
        private readonly IItemDetailDisplaySettingsService _itemDetailDisplaySettingsService;
        private readonly IDrawingDisplaySettingsService _drawingDisplaySettings;
        private readonly INFCSettingsService _nfcSettingsService;

        /// <summary>
        /// The item detail service arrives as issueDetailDisplaySettingsService and is stored as
        /// _itemDetailDisplaySettingsService.
        /// </summary>
        public SettingsService(IConfigurationManager configurationManager,
            IProjectManager projectManager,
            IProjectSynchronizationService projectSynchronizationService,
            ICameraSettingsService cameraSettingsService,
            IItemDetailDisplaySettingsService issueDetailDisplaySettingsService,
            IDrawingDisplaySettingsService drawingDisplaySettings,
            INFCSettingsService nfcSettingsService)
        {
            configurationManager.AssertNotNull(nameof(configurationManager));
            projectManager.AssertNotNull(nameof(projectManager));
            projectSynchronizationService.AssertNotNull(nameof(projectSynchronizationService));
            cameraSettingsService.AssertNotNull(nameof(cameraSettingsService));
            issueDetailDisplaySettingsService.AssertNotNull(nameof(issueDetailDisplaySettingsService));
            drawingDisplaySettings.AssertNotNull(nameof(drawingDisplaySettings));
            nfcSettingsService.AssertNotNull(nameof(nfcSettingsService));

            _configurationManager = configurationManager;
            _projectManager = projectManager;
            _projectSynchronizationService = projectSynchronizationService;
            _cameraSettingsService = cameraSettingsService;
            _itemDetailDisplaySettingsService = issueDetailDisplaySettingsService;
            _drawingDisplaySettings = drawingDisplaySettings;
            _nfcSettingsService = nfcSettingsService;
        }

        /// <summary>
        /// The five reads run one after another, so the total time is the sum of each service's
        /// latency; an exception from any of them aborts the whole call.
        /// </summary>
        public async Task<Contract.Service.Settings.Settings> GetSettingsAsync()
        {
            var cameraSettings = await _cameraSettingsService.GetSettingsAsync().ConfigureAwait(false);

            var itemDetailDisplaySettings = await _itemDetailDisplaySettingsService.GetSettingsAsync().ConfigureAwait(false);

            var drawingDetailDisplaySettings = await _drawingDisplaySettings.GetSettingsAsync().ConfigureAwait(false);

            // Uses whichever project the project manager holds at the moment of the call, so the
            // options reflect the current project only.
            var projectSynchronizationOptions = await _projectSynchronizationService.GetProjectSynchronizationOptionsAsync(_projectManager.CurrentProject).ConfigureAwait(false);

            var nfcSettings = await _nfcSettingsService.GetSettingsAsync().ConfigureAwait(false);

            // CompanyURL is filled from the configuration manager's ServerBaseURL, which SaveAsync
            // writes back from the same property.
            return new Contract.Service.Settings.Settings
            {
                CompanyURL = _configurationManager.ServerBaseURL,
                UseInAppCameraService = cameraSettings.UseInAppCameraService,
                SavePhotoToAlbum = cameraSettings.SavePhotoToAlbum,
                SaveVideoToAlbum = cameraSettings.SaveVideoToAlbum,
                ProjectSynchronizationOptions = projectSynchronizationOptions,
                ItemDetailAutoLoadPlanViewerControl = itemDetailDisplaySettings.AutoLoadPlanViewerControl,
                DownsampleDrawingImage = drawingDetailDisplaySettings.DownsampleDrawingImage,
                DrawingDownsampleImageTargetSize = drawingDetailDisplaySettings.DrawingDownsampleImageTargetSize,
                IsNFCSupported = nfcSettings.IsNFCSupported,
                NFCRawTagPayloadSerializationEncoding = nfcSettings.NFCRawTagPayloadSerializationEncoding
            };
        }

        /// <summary>
        /// The saves run in a fixed order with no rollback, so if one throws, the settings saved
        /// before it keep their new values and the later ones are not saved.
        /// </summary>
        public async Task SaveAsync(Contract.Service.Settings.Settings settings)
        {
            // Assigned synchronously before any await, so the URL changes even when a later save
            // fails.
            _configurationManager.ServerBaseURL = settings.CompanyURL;

            // Only the three camera fields are copied into a new camera Settings object for this
            // save.
            await _cameraSettingsService.SaveAsync(new Contract.Service.Media.Settings {
                UseInAppCameraService = settings.UseInAppCameraService,
                SavePhotoToAlbum = settings.SavePhotoToAlbum,
                SaveVideoToAlbum = settings.SaveVideoToAlbum
            });

            await _itemDetailDisplaySettingsService.SaveAsync(new Contract.Service.Item.Detail.Settings {
                AutoLoadPlanViewerControl = settings.ItemDetailAutoLoadPlanViewerControl
            });

            await _drawingDisplaySettings.SaveAsync(new Contract.Service.Drawing.Settings {
                DownsampleDrawingImage = settings.DownsampleDrawingImage,
                DrawingDownsampleImageTargetSize = settings.DrawingDownsampleImageTargetSize
            });

            // Only the encoding is passed; IsNFCSupported is read in GetSettingsAsync but is never
            // saved.
            await _nfcSettingsService.SaveAsync(new Contract.Service.Media.NFC.Settings {
                NFCRawTagPayloadSerializationEncoding = settings.NFCRawTagPayloadSerializationEncoding
            });
        }
    }
}

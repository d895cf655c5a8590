/*
 * Chooses which image editor handles each call, based on a feature preview flag and its JSON
 * configuration. Both public methods resolve the editor anew through the same lookup and then
 * forward the call unchanged. When the preview is off or disabled, or when it names no known
 * service, the default editor is used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.Contract.Logger;
using Newtonsoft.Json;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Provider;

namespace Presentation.Implementation.ApplicationService.Media
{
    public class FeaturePreviewImageEditorServiceDecorator : IImageEditorService
    {
        /// <summary>
        /// Holds the editors that the preview configuration may select, keyed by service name.
        /// </summary>
        private readonly IDictionary<string, IImageEditorService> _services;
        private readonly ILogger _logger;
        private readonly IFeaturePreviewFlagProvider _featurePreviewFlagProvider;
        private readonly IFeaturePreviewConfigurationManager _featurePreviewConfigurationManager;
        private readonly IImageEditorService _defaultImageEditorService;

        public FeaturePreviewImageEditorServiceDecorator(ILogger logger,
            IFeaturePreviewFlagProvider featurePreviewFlagProvider,
            IFeaturePreviewConfigurationManager featurePreviewConfigurationManager,
            IDictionary<string, IImageEditorService> services,
            IImageEditorService defaultImageEditorService)
        {
            _logger = logger;
            _featurePreviewFlagProvider = featurePreviewFlagProvider;
            _featurePreviewConfigurationManager = featurePreviewConfigurationManager;
            _services = services;
            _defaultImageEditorService = defaultImageEditorService;
        }

        public async Task<bool> CanEditAsync(string imageFilePath)
        {
            var imageEditorService = await GetInnerServiceAsync();

            return await imageEditorService.CanEditAsync(imageFilePath);
        }

        public async Task<ITempFile> EditAsync(ImageEditingConfiguration configuration)
        {
            var imageEditorService = await GetInnerServiceAsync();

            return await imageEditorService.EditAsync(configuration);
        }

        /// <summary>
        /// Resolved on every call, so a change to the flag or the configuration takes effect on the
        /// next request.
        /// </summary>
        private async Task<IImageEditorService> GetInnerServiceAsync()
        {
            // Two gates must both pass: the flag provider's flag and the IsEnabled value of the
            // stored preview configuration for the same registry name.
            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.ImageEditorServiceSelection))
            {
                var featurePreviewConfiguration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.ImageEditorServiceSelection);
                if (featurePreviewConfiguration.IsEnabled)
                {
                    // A null Meta is treated as empty, and only non-empty Meta is deserialized
                    // from JSON into the selection configuration.
                    var configuration = featurePreviewConfiguration.Meta ?? string.Empty;
                    var imageEditorConfiguration = !string.IsNullOrEmpty(configuration) ? JsonConvert.DeserializeObject<FeaturePreviewConfigurationRegistry.ImageEditorServiceSelectionConfiguration>(configuration) : default;
                    // The named service must be non-null and present as a dictionary key. For
                    // example, Meta naming "X" with no "X" entry in the dictionary falls through
                    // to the default editor.
                    if (imageEditorConfiguration.ServiceName != null && _services.TryGetValue(imageEditorConfiguration.ServiceName, out var service))
                    {
                        _logger.Trace($"Using image editor: {imageEditorConfiguration.ServiceName}");
                        return service;
                    }
                }
            }

            // Reached when either gate fails or the named service is absent.
            _logger.Trace("Using default image editor service");
            return _defaultImageEditorService;
        }
    }
}

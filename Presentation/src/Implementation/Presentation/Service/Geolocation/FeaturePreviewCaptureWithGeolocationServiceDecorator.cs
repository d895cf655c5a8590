/*
 * Wraps another ICaptureWithGeolocationService and may rewrite the capture configuration from two
 * feature previews, first accuracy and then strategy, before delegating. Each override applies
 * only when the flag provider reports the preview enabled, its stored configuration has IsEnabled
 * set, and its JSON meta holds a value Enum.TryParse accepts. Otherwise that part passes through
 * unchanged. Overrides build new configuration objects, leaving the caller's untouched. The
 * strategy step reads the result of the accuracy step, so both overrides can combine. The capture
 * task factory is passed through as is.
 */
using ApplicationService.Contract.Geolocation;
using Common.Contract.Logger;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service;
using Presentation.Contract.Service.Geolocation;
using Presentation.Implementation.Presentation.Provider;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Geolocation
{
    public class FeaturePreviewCaptureWithGeolocationServiceDecorator : ICaptureWithGeolocationService
    {
        #region Private properties

        readonly ILogger _logger;
        readonly IFeaturePreviewFlagProvider _featurePreviewFlagProvider;
        readonly IFeaturePreviewConfigurationManager _featurePreviewConfigurationManager;
        readonly ICaptureWithGeolocationService _captureWithGeolocationService;

        #endregion

        #region Constructors

        public FeaturePreviewCaptureWithGeolocationServiceDecorator(ILogger logger, IFeaturePreviewFlagProvider featurePreviewFlagProvider, IFeaturePreviewConfigurationManager featurePreviewConfigurationManager, ICaptureWithGeolocationService captureWithGeolocationService)
        {
            logger.AssertNotNull(nameof(logger));
            featurePreviewFlagProvider.AssertNotNull(nameof(featurePreviewFlagProvider));
            featurePreviewConfigurationManager.AssertNotNull(nameof(featurePreviewConfigurationManager));
            captureWithGeolocationService.AssertNotNull(nameof(captureWithGeolocationService));

            _logger = logger;
            _featurePreviewFlagProvider = featurePreviewFlagProvider;
            _featurePreviewConfigurationManager = featurePreviewConfigurationManager;
            _captureWithGeolocationService = captureWithGeolocationService;
        }

        #endregion


        #region ICaptureWithGeolocationService implementation

        public async Task<(TResult, IResultWithGeolocation)> CaptureAsync<TResult>(Func<CancellationToken, Task<TResult>> capturingTaskFactory, ICaptureWithGeolocationConfiguration captureWithGeolocationConfiguration)
        {
            // Starts as the caller's object; later steps replace this reference and never mutate
            // the object itself.
            var geolocationConfiguration = captureWithGeolocationConfiguration;

            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideAccuracy))
            {
                var featurePreviewConfiguration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideAccuracy);
                if (featurePreviewConfiguration.IsEnabled)
                {
                    // Null and empty meta are treated alike: no deserialization, just the default
                    // of the configuration type.
                    var meta = featurePreviewConfiguration.Meta ?? string.Empty;
                    var featurePreviewAccuracyConfiguration = !string.IsNullOrEmpty(meta) ? JsonConvert.DeserializeObject<FeaturePreviewConfigurationRegistry.GeolocationCaptureOverrideAccuracyConfiguration>(meta) : (default(FeaturePreviewConfigurationRegistry.GeolocationCaptureOverrideAccuracyConfiguration));

                    var accuracyGeolocationCaptureAccuracyPair = featurePreviewAccuracyConfiguration.Accuracy ?? string.Empty;
                    // This Enum.TryParse overload is case-sensitive, so a name differing only in
                    // case fails. A numeric string such as "7" succeeds even when no member has
                    // that value.
                    if (Enum.TryParse<GeolocationCaptureAccuracy>(accuracyGeolocationCaptureAccuracyPair, out var geolocationCaptureAccuracy))
                    {
                        _logger.Debug($"Overriding ${nameof(GeolocationCaptureAccuracy)}: From {geolocationConfiguration.GeolocationCaptureConfiguration.Accuracy} -> {geolocationCaptureAccuracy}");

                        // The Builder sets only Accuracy, so other settings on the caller's
                        // GeolocationCaptureConfiguration are not carried over. Strategy and
                        // timeout are copied.
                        geolocationConfiguration = new CaptureWithGeolocationConfiguration
                        {
                            GeolocationCaptureConfiguration = new GeolocationCaptureConfiguration.Builder
                            {
                                Accuracy = geolocationCaptureAccuracy,
                            }.Build(),
                            GeolocationCaptureStrategy = geolocationConfiguration.GeolocationCaptureStrategy,
                            RequiredLocationCaptureTimeoutDuration = geolocationConfiguration.RequiredLocationCaptureTimeoutDuration
                        };
                    }
                   
                }
            }

            // Evaluated independently of the accuracy override; either, both or neither may apply.
            if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideStrategy))
            {
                var featurePreviewConfiguration = await _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.GeolocationCaptureOverrideStrategy);
                if (featurePreviewConfiguration.IsEnabled)
                {
                    var meta = featurePreviewConfiguration.Meta ?? string.Empty;
                    var configuration = !string.IsNullOrEmpty(meta) ? JsonConvert.DeserializeObject<FeaturePreviewConfigurationRegistry.GeolocationCaptureOverrideStrategyConfiguration>(meta) : (default(FeaturePreviewConfigurationRegistry.GeolocationCaptureOverrideStrategyConfiguration));

                    var strategyGeolocationCaptureStrategyPair = configuration.Strategy ?? string.Empty;
                    // Same parse rules as for accuracy. A successful override can, for example,
                    // turn NoLocation into a tracking strategy, which changes whether the inner
                    // service prompts for permission or throws.
                    if (Enum.TryParse<GeolocationCaptureStrategy>(strategyGeolocationCaptureStrategyPair, out var geolocationCaptureStrategy))
                    {
                        _logger.Debug($"Overriding ${nameof(GeolocationCaptureStrategy)}: From {geolocationConfiguration.GeolocationCaptureStrategy} -> {geolocationCaptureStrategy}");

                        // Keeps the capture configuration from the previous step, including an
                        // overridden accuracy.
                        geolocationConfiguration = new CaptureWithGeolocationConfiguration
                        {
                            GeolocationCaptureConfiguration = geolocationConfiguration.GeolocationCaptureConfiguration,
                            GeolocationCaptureStrategy = geolocationCaptureStrategy,
                            RequiredLocationCaptureTimeoutDuration = geolocationConfiguration.RequiredLocationCaptureTimeoutDuration
                        };
                    }
                }
            }

            // The inner service receives the final configuration; its exceptions and cancellation
            // pass straight through to the caller.
            return await _captureWithGeolocationService.CaptureAsync<TResult>(capturingTaskFactory, geolocationConfiguration);
        }

        #endregion

        #region Private classes

        /// <summary>
        /// Mutable configuration used only to carry overridden values to the inner service.
        /// </summary>
        private class CaptureWithGeolocationConfiguration : ICaptureWithGeolocationConfiguration
        {
            public GeolocationCaptureConfiguration GeolocationCaptureConfiguration { get; set; }
            public GeolocationCaptureStrategy GeolocationCaptureStrategy { get; set; }
            public TimeSpan? RequiredLocationCaptureTimeoutDuration { get; set; }
        }

        #endregion
    }
}

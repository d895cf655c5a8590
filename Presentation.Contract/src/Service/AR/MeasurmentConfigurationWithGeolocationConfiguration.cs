/*
 * Pairs a measurement configuration with geolocation capture settings. Instances come only from
 * the nested Builder, because the constructor is private. Build copies the builder's four values
 * into a new instance, so assignments made to the builder afterwards do not reach an instance that
 * was already built.
 */
using System;
using ApplicationService.Contract.AR;
using ApplicationService.Contract.Geolocation;
using Presentation.Contract.Service.Geolocation;

namespace Presentation.Contract.Service.AR
{
    public sealed class MeasurmentConfigurationWithGeolocationConfiguration : global::Presentation.Contract.Service.Geolocation.ICaptureWithGeolocationConfiguration
    {
        private MeasurmentConfigurationWithGeolocationConfiguration()
        {
        }

        public MeasurmentConfiguration MeasurmentConfiguration { get; private set; }
        public GeolocationCaptureConfiguration GeolocationCaptureConfiguration { get; private set; }
        public global::Presentation.Contract.Service.Geolocation.GeolocationCaptureStrategy GeolocationCaptureStrategy { get; private set; }
        /// <summary>
        /// Unlike the other properties, this one keeps a public setter, so it can still change
        /// after Build.
        /// </summary>
        public TimeSpan? RequiredLocationCaptureTimeoutDuration { get; set; }

        /// <summary>
        /// A mutable builder; any property left unset reaches the built object as null, except the
        /// strategy.
        /// </summary>
        public class Builder
        {
            public MeasurmentConfiguration MeasurmentConfiguration { get; set; }
            public GeolocationCaptureConfiguration GeolocationCaptureConfiguration { get; set; }
            /// <summary>
            /// Defaults to BestEffort when the caller never sets a strategy.
            /// </summary>
            public global::Presentation.Contract.Service.Geolocation.GeolocationCaptureStrategy GeolocationCaptureStrategy { get; set; } = global::Presentation.Contract.Service.Geolocation.GeolocationCaptureStrategy.BestEffort;
            public TimeSpan? RequiredLocationCaptureTimeoutDuration { get; set; }

            public MeasurmentConfigurationWithGeolocationConfiguration Build() => new MeasurmentConfigurationWithGeolocationConfiguration
            {
                MeasurmentConfiguration = MeasurmentConfiguration,
                GeolocationCaptureConfiguration = GeolocationCaptureConfiguration,
                GeolocationCaptureStrategy = GeolocationCaptureStrategy,
                RequiredLocationCaptureTimeoutDuration = RequiredLocationCaptureTimeoutDuration,
            };
        }
    }
}

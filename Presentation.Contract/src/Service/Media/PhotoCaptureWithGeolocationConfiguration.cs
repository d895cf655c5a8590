/*
 * Pairs a photo capture configuration with geolocation capture settings. The private constructor
 * means instances come only from the nested Builder. Build copies its four values into a new
 * instance, so later assignments to the builder leave instances that were already built unchanged.
 */
using System;
using ApplicationService.Contract.Geolocation;
using ApplicationService.Contract.Media;

namespace Presentation.Contract.Service.Media
{
    public sealed class PhotoCaptureWithGeolocationConfiguration : global::Presentation.Contract.Service.Geolocation.ICaptureWithGeolocationConfiguration
    {
        private PhotoCaptureWithGeolocationConfiguration() { }

        public PhotoCaptureConfiguration PhotoCaptureConfiguration { get; private set; }
        public GeolocationCaptureConfiguration GeolocationCaptureConfiguration { get; private set; }
        public global::Presentation.Contract.Service.Geolocation.GeolocationCaptureStrategy GeolocationCaptureStrategy { get; private set; }
        /// <summary>
        /// The setter is private, like the other three, so all four values are fixed once Build
        /// returns.
        /// </summary>
        public TimeSpan? RequiredLocationCaptureTimeoutDuration { get; private set; }

        /// <summary>
        /// The builder itself implements the capture-with-geolocation interface, so it can be
        /// passed wherever that interface is expected, even before Build is called.
        /// </summary>
        public class Builder : global::Presentation.Contract.Service.Geolocation.ICaptureWithGeolocationConfiguration
        {
            public PhotoCaptureConfiguration PhotoCaptureConfiguration { get; set; }
            public GeolocationCaptureConfiguration GeolocationCaptureConfiguration { get; set; }
            /// <summary>
            /// Defaults to BestEffort when the caller never sets a strategy.
            /// </summary>
            public global::Presentation.Contract.Service.Geolocation.GeolocationCaptureStrategy GeolocationCaptureStrategy { get; set; } = global::Presentation.Contract.Service.Geolocation.GeolocationCaptureStrategy.BestEffort;
            public TimeSpan? RequiredLocationCaptureTimeoutDuration { get; set; }

            public PhotoCaptureWithGeolocationConfiguration Build() => new PhotoCaptureWithGeolocationConfiguration
            {
                PhotoCaptureConfiguration = PhotoCaptureConfiguration,
                GeolocationCaptureConfiguration = GeolocationCaptureConfiguration,
                GeolocationCaptureStrategy = GeolocationCaptureStrategy,
                RequiredLocationCaptureTimeoutDuration = RequiredLocationCaptureTimeoutDuration,
            };
        }
    }
}

namespace ApplicationService.Contract.Geolocation
{
    /// <summary>
    /// Contains the configuration for geolocation capturing.
    /// </summary>
    public sealed class GeolocationCaptureConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="GeolocationCaptureConfiguration"/>.
        /// </summary>
        private GeolocationCaptureConfiguration() { }

        /// <summary>
        /// Gets the accuracy of the geolocation capture.
        /// </summary>
        public GeolocationCaptureAccuracy Accuracy { get; private set; }

        /// <summary>
        /// Provides the builder of the geolocation capture configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the accuracy of the geolocation capture.
            /// </summary>
            /// <remarks>
            /// The default accuracy is best.
            /// </remarks>
            public GeolocationCaptureAccuracy Accuracy { get; set; } = GeolocationCaptureAccuracy.Best;

            /// <summary>
            /// Builds the instance of <see cref="GeolocationCaptureConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="GeolocationCaptureConfiguration"/>.</returns>
            public GeolocationCaptureConfiguration Build()
            {
                // Accuracy defaults to Best unless the builder sets it.
                return new GeolocationCaptureConfiguration
                {
                    Accuracy = Accuracy
                };
            }
        }
    }
}

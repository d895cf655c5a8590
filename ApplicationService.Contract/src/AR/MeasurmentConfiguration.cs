namespace ApplicationService.Contract.AR
{
    /// <summary>
    /// Provides the configuration for starting an AR measurement.
    /// </summary>
    public sealed class MeasurmentConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="MeasurmentConfiguration"/>.
        /// </summary>
        private MeasurmentConfiguration() { }

        /// <summary>
        /// Gets the maximum number of measurements which can be taken.
        /// </summary>
        public int? MaxMeasurementCount { get; private set; }

        /// <summary>
        /// Provides the builder of the AR measurement configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the maximum number of measurements which can be taken.
            /// </summary>
            public int? MaxMeasurementCount { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="MeasurmentConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="MeasurmentConfiguration"/>.</returns>
            public MeasurmentConfiguration Build()
            {
                // A null MaxMeasurementCount is passed on as null, so no limit is set here; the
                // value itself is not range-checked.
                return new MeasurmentConfiguration
                {
                    MaxMeasurementCount = MaxMeasurementCount
                };
            }
        }
    }
}

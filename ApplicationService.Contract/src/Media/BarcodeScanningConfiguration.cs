namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// Contains the configuration for capturing a barcode image.
    /// </summary>
    public sealed class BarcodeScanningConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="BarcodeScanningConfiguration"/>.
        /// </summary>
        private BarcodeScanningConfiguration() { }

        /// <summary>
        /// Gets the barcode format this instance will be processing.
        /// </summary>
        public BarcodeFormat BarcodeFormat { get; private set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Provides the builder of the barcode scanning configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the barcode format this instance will be processing.
            /// </summary>
            /// <remarks>
            /// Defaults to "All".
            /// </remarks>
            public BarcodeFormat BarcodeFormat { get; set; } =  BarcodeFormat.All;

            /// <summary>
            /// Gets or sets the message.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="BarcodeScanningConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="BarcodeScanningConfiguration"/>.</returns>
            public BarcodeScanningConfiguration Build()
            {
                // BarcodeFormat starts at All unless it is overridden, and a null Message stays
                // null in the built configuration.
                return new BarcodeScanningConfiguration
                {
                    BarcodeFormat = BarcodeFormat,
                    Message = Message
                };
            }
        }
    }
}

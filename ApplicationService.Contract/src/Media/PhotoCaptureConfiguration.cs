namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// Contains the configuration for capturing a photo via the device camera.
    /// </summary>
    public sealed class PhotoCaptureConfiguration : ICameraCaptureConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="PhotoCaptureConfiguration"/>.
        /// </summary>
        private PhotoCaptureConfiguration() { /* nothing to do here */ }

        /// <summary>
        /// Gets the camera option.
        /// </summary>
        public Camera Camera { get; private set; }

        /// <summary>
        /// Gets the flash option.
        /// </summary>
        public Flash Flash { get; private set; }

        /// <summary>
        /// Gets a value indicating whether to save the photo to the user's device.
        /// </summary>
        public bool SaveToAlbum { get; private set; }

        /// <summary>
        /// Provides the builder of the photo capture configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the camera option.
            /// </summary>
            /// <remarks>
            /// Defaults to <see cref="Camera.Rear"/>.
            /// </remarks>
            public Camera Camera { get; set; } = Camera.Rear;

            /// <summary>
            /// Gets or sets the flash option.
            /// </summary>
            /// <remarks>
            /// Defaults to <see cref="Flash.Off"/>.
            /// </remarks>
            public Flash Flash { get; set; } = Flash.Off;

            /// <summary>
            /// Builds the instance of <see cref="PhotoCaptureConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="PhotoCaptureConfiguration"/>.</returns>
            public PhotoCaptureConfiguration Build()
            {
                // Camera defaults to Rear, Flash to Off, and SaveToAlbum to false, because a bool
                // without an initializer is false.
                return new PhotoCaptureConfiguration
                {
                    Camera = Camera,
                    Flash = Flash,
                    SaveToAlbum = SaveToAlbum
                };
            }

            /// <summary>
            /// Gets or sets a value indicating whether to save the photo to the device.
            /// </summary>
            public bool SaveToAlbum { get; set; } 

        }
    }
}

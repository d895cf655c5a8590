using System;

namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// Contains the configuration for capturing a video via the device camera.
    /// </summary>
    public sealed class VideoCaptureConfiguration : ICameraCaptureConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="VideoCaptureConfiguration"/>.
        /// </summary>
        private VideoCaptureConfiguration () { /* nothing to do here */ }

        /// <summary>
        /// Gets the camera option.
        /// </summary>
        public Camera Camera { get; private set; }

        /// <summary>
        /// Gets the flash option.
        /// </summary>
        public Flash Flash { get; private set; }

        /// <summary>
        /// Gets the maximum length of the video to be captured.
        /// </summary>
        public TimeSpan? MaxVideoDuration { get; private set; }

        /// <summary>
        /// Gets a value indicating whether to save the video to the user's device.
        /// </summary>
        public bool SaveToAlbum { get; private set; }

        /// <summary>
        /// Provides the builder of the video capture configuration.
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
            /// Gets or sets the maximum length of the video to be captured.
            /// </summary>
            public TimeSpan? MaxVideoDuration { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="VideoCaptureConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="VideoCaptureConfiguration"/>.</returns>
            public VideoCaptureConfiguration Build()
            {
                // A null MaxVideoDuration is passed on as null, so no length limit is set here;
                // SaveToAlbum stays false unless it is set.
                return new VideoCaptureConfiguration
                {
                    Camera = Camera,
                    Flash = Flash,
                    MaxVideoDuration = MaxVideoDuration,
                    SaveToAlbum = SaveToAlbum
                };
            }

            /// <summary>
            /// Gets or sets a value indicating whether to save the video to the device.
            /// </summary>
            public bool SaveToAlbum { get; set; }
        }
    }
}

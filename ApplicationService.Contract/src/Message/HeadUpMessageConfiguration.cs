using System.Drawing;

namespace ApplicationService.Contract.Message
{
    /// <summary>
    /// Contains the configuration for a heads up message display.
    /// </summary>
    public sealed class HeadUpMessageConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="HeadUpMessageConfiguration"/>.
        /// </summary>
        private HeadUpMessageConfiguration() { /* nothing to do here */ }

        /// <summary>
        /// Gets the head up message id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the head up message text.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the head up message text color.
        /// </summary>
        /// <remarks>
        /// If no value is provided the platform-specific default color will be taken.
        /// </remarks>
        public Color? Color { get; private set; }

        /// <summary>
        /// Provides the builder of the heads up message configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the head up message id.
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// Gets or sets the head up message text.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Gets or sets the head up message text color.
            /// </summary>
            /// <remarks>
            /// If no value is provided the platform-specific default color will be taken.
            /// </remarks>
            public Color? Color { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="HeadUpMessageConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="HeadUpMessageConfiguration"/>.</returns>
            public HeadUpMessageConfiguration Build()
            {
                // All three values pass through unchanged; a null Id or Message stays null, and a
                // null Color leaves the platform default in place.
                return new HeadUpMessageConfiguration
                {
                    Id = Id,
                    Message = Message,
                    Color = Color
                };
            }
        }
    }
}

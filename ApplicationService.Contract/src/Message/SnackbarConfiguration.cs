using System;

namespace ApplicationService.Contract.Message
{
    /// <summary>
    /// Contains the configuration for a snackbar.
    /// </summary>
    public sealed class SnackbarConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="SnackbarConfiguration"/>.
        /// </summary>
        private SnackbarConfiguration() { /* nothing to do here */ }

        /// <summary>
        /// Gets the snackbar notification type.
        /// </summary>
        public SnackbarType SnackbarType { get; private set; }

        /// <summary>
        /// Gets the message to show in the snackbar.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the duration the snackbar will be displayed to the user.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Gets the actions that can be dispatched to the snackbar.
        /// </summary>
        public SnackbarAction SnackbarAction { get; private set; }

        /// <summary>
        /// Provides the builder of the snackbar configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the snackbar notification type.
            /// </summary>
            public SnackbarType SnackbarType { get; set; }

            /// <summary>
            /// Gets or sets the message to show in the snackbar.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Gets or sets the duration the snackbar will be displayed to the user.
            /// </summary>
            /// <remarks>
            /// The default duration is <see cref="TimeSpan.Zero"/>.
            /// </remarks>
            public TimeSpan Duration { get; set; } = TimeSpan.Zero;
            
            /// <summary>
            /// Gets or sets the actions that can be dispatched to the snackbar.
            /// </summary>
            
            public SnackbarAction SnackbarAction { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="SnackbarConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="SnackbarConfiguration"/>.</returns>
            public SnackbarConfiguration Build()
            {
                // With no Duration set, the configuration carries TimeSpan.Zero, and with no
                // SnackbarAction set it carries null; consumers must handle both.
                return new SnackbarConfiguration
                {
                    SnackbarType = SnackbarType,
                    Duration = Duration,
                    Message = Message,
                    SnackbarAction = SnackbarAction
                };
            }
        }
    }
}

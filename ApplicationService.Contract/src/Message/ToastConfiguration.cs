using System;

namespace ApplicationService.Contract.Message
{
    /// <summary>
    /// Contains the configuration for a toast.
    /// </summary>
    public sealed class ToastConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="ToastConfiguration"/>.
        /// </summary>
        private ToastConfiguration() { /* nothing to do here */ }

        /// <summary>
        /// Gets the toast notification type.
        /// </summary>
        public ToastType ToastType { get; private set; }

        /// <summary>
        /// Gets the message to show in the toast.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the duration the toast will be displayed to the user.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Provides the builder of the toast configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the toast notification type.
            /// </summary>
            public ToastType ToastType { get; set; }

            /// <summary>
            /// Gets or sets the message to show in the toast.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Gets or sets the duration the toast will be displayed to the user.
            /// </summary>
            /// <remarks>
            /// The default duration is <see cref="TimeSpan.Zero"/>.
            /// </remarks>
            public TimeSpan Duration { get; set; } = TimeSpan.Zero;

            /// <summary>
            /// Builds the instance of <see cref="ToastConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="ToastConfiguration"/>.</returns>
            public ToastConfiguration Build()
            {
                // With no Duration set, the configuration carries TimeSpan.Zero; ToastType is the
                // first enum member unless it is set.
                return new ToastConfiguration
                {
                    ToastType = ToastType,
                    Duration = Duration,
                    Message = Message
                };
            }
        }
    }
}

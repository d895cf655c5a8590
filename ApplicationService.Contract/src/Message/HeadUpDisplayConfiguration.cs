using System.Drawing;

namespace ApplicationService.Contract.Message
{
    /// <summary>
    /// Contains the configuration for a heads up display.
    /// </summary>
    public sealed class HeadUpDisplayConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="HeadUpDisplayConfiguration"/>.
        /// </summary>
        private HeadUpDisplayConfiguration() { }

        /// <summary>
        /// Gets the heads up display opacity.
        /// </summary>
        public double Opacity { get; private set; }

        /// <summary>
        /// Gets the heads up display border color.
        /// </summary>
        public Color BorderColor { get; private set; }

        /// <summary>
        /// Gets the heads up display background color.
        /// </summary>
        public Color BackgroundColor { get; private set; }

        /// <summary>
        /// Gets the heads up display foreground color.
        /// </summary>
        public Color ForegroundColor { get; private set; }

        /// <summary>
        /// Gets the heads up display text size.
        /// </summary>
        public int TextSize { get; private set; }

        /// <summary>
        /// Gets the heads up display vertical position option.
        /// </summary>
        public PositionOptions VerticalOptions { get; private set; }

        /// <summary>
        /// Gets the heads up display horizontal position option.
        /// </summary>
        public PositionOptions HorizontalOptions { get; private set; }

        /// <summary>
        /// Provides the options for the vertical and horizontal position of the heads up display.
        /// </summary>
        public enum PositionOptions
        {
            /// <summary>
            /// Start position, either bottom (vertical-option) or left-hand-side (horizontal option).
            /// </summary>
            Start,

            /// <summary>
            /// Center position.
            /// </summary>
            Center,

            /// <summary>
            /// End position, either top (vertical-option) or right-hand-side (horizontal-option).
            /// </summary>
            End
        }

        /// <summary>
        /// Provides the builder of the heads up display configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the heads up display opacity.
            /// </summary>
            /// <remarks>
            /// Defaults to 1.
            /// </remarks>
            public double Opacity { get; set; } = 1;

            /// <summary>
            /// Gets or sets the heads up display border color.
            /// </summary>
            /// <remarks>
            /// Defaults to <see cref="Color.Transparent"/>.
            /// </remarks>
            public Color BorderColor { get; set; } = Color.Transparent;

            /// <summary>
            /// Gets or sets the heads up display background color.
            /// </summary>
            /// <remarks>
            /// Defaults to <see cref="Color.Black"/>.
            /// </remarks>
            public Color BackgroundColor { get; set; } = Color.Black;

            /// <summary>
            /// Gets or sets the heads up display foreground color.
            /// </summary>
            /// <remarks>
            /// Defaults to <see cref="Color.White"/>.
            /// </remarks>
            public Color ForegroundColor { get; set; } =  Color.White;

            /// <summary>
            /// Gets or sets the heads up display text size.
            /// </summary>
            /// <remarks>
            /// Defaults to 10.
            /// </remarks>
            public int TextSize { get; set; } = 10;

            /// <summary>
            /// Gets or sets the heads up display vertical position option.
            /// </summary>
            public PositionOptions VerticalOptions { get; set; }

            /// <summary>
            /// Gets or sets the heads up display horizontal position option.
            /// </summary>
            /// <remarks>
            /// Defaults to <see cref="PositionOptions.Center"/>.
            /// </remarks>
            public PositionOptions HorizontalOptions { get; set; } = PositionOptions.Center;

            /// <summary>
            /// Builds the instance of <see cref="HeadUpDisplayConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="HeadUpDisplayConfiguration"/>.</returns>
            public HeadUpDisplayConfiguration Build()
            {
                // Each value is copied as it stands, with no range check; Opacity is used exactly
                // as set, and TextSize is used exactly as set, zero and negatives included.
                return new HeadUpDisplayConfiguration
                {
                    BorderColor = BorderColor,
                    BackgroundColor = BackgroundColor,
                    ForegroundColor = ForegroundColor,
                    Opacity = Opacity,
                    TextSize = TextSize,
                    VerticalOptions = VerticalOptions,
                    HorizontalOptions = HorizontalOptions
                };
            }
        }
    }
}

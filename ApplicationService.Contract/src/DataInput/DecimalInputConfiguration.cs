using System.Collections.Generic;
using System.Linq;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Contains the configuration for the decimal input.
    /// </summary>
    public sealed class DecimalInputConfiguration : IDataInputConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="DecimalInputConfiguration"/>.
        /// </summary>
        private DecimalInputConfiguration() { }

        /// <summary>
        /// Gets the inputted decimal value.
        /// </summary>
        public decimal? Value { get; private set; }

        /// <summary>
        /// Gets the lowest decimal value.
        /// </summary>
        public decimal? Min { get; private set; }

        /// <summary>
        /// Gets the highest decimal value.
        /// </summary>
        public decimal? Max { get; private set; }

        /// <summary>
        /// Gets the exact number of decimal places the input for.
        /// </summary>
        public uint? DecimalPlaces { get; private set; }

        /// <summary>
        /// Gets the title of the input dialog.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the message of the input dialog.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the list of allowed input sources.
        /// </summary>
        /// <remarks>
        /// Defaults to an array containing NumberSource.Keyboard, NumberSource.Barcode, NumberSource.NFC.
        /// </remarks>
        public IEnumerable<NumberSource> AllowedSources { get; private set; }

        /// <summary>
        /// Provides the builder of the decimal input configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the inputted decimal value.
            /// </summary>
            public decimal? Value { get; set; }

            /// <summary>
            /// Gets or sets the lowest decimal value.
            /// </summary>
            public decimal? Min { get; set; }

            /// <summary>
            /// Gets or sets the highest decimal value.
            /// </summary>
            public decimal? Max { get; set; }

            /// <summary>
            /// Gets or sets the exact number of decimal places the input for.
            /// </summary>
            public uint? DecimalPlaces { get; set; }

            /// <summary>
            /// Gets or sets the title of the input dialog.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Gets or sets the message of the input dialog.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Gets or sets the list of allowed input sources.
            /// </summary>
            public IEnumerable<NumberSource> AllowedSources { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="DecimalInputConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="DecimalInputConfiguration"/>.</returns>
            public DecimalInputConfiguration Build()
            {
                // AllowedSources is copied with ToArray, so later changes to the caller's sequence
                // do not reach the configuration.
                return new DecimalInputConfiguration
                {
                    Value = Value,
                    Min = Min,
                    Max = Max,
                    DecimalPlaces = DecimalPlaces,
                    Title = Title,
                    Message = Message,
                    AllowedSources = (AllowedSources ?? new[] { NumberSource.Keyboard, NumberSource.Barcode, NumberSource.NFC }).ToArray()
                };
            }
        }
    }
}

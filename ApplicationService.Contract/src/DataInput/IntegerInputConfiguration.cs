using System.Collections.Generic;
using System.Linq;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Contains the configuration for the integer input.
    /// </summary>
    public sealed class IntegerInputConfiguration : IDataInputConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="IntegerInputConfiguration"/>.
        /// </summary>
        private IntegerInputConfiguration() { }

        /// <summary>
        /// Gets the inputted integer value.
        /// </summary>
        public int? Value { get; private set; }

        /// <summary>
        /// Gets the lowest integer value.
        /// </summary>
        public int? Min { get; private set; }

        /// <summary>
        /// Gets the highest integer value.
        /// </summary>
        public int? Max { get; private set; }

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
        /// Provides the builder of the integer input configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the inputted integer value.
            /// </summary>
            public int? Value { get; set; }

            /// <summary>
            /// Gets or sets the lowest integer value.
            /// </summary>
            public int? Min { get; set; }

            /// <summary>
            /// Gets or sets the highest integer value.
            /// </summary>
            public int? Max { get; set; }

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
            /// Builds the instance of <see cref="IntegerInputConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="IntegerInputConfiguration"/>.</returns>
            public IntegerInputConfiguration Build()
            {
                // ToArray takes a copy, so changes to the caller's sequence after Build have no
                // effect.
                return new IntegerInputConfiguration
                {
                    Value = Value,
                    Min = Min,
                    Max = Max,
                    Title = Title,
                    Message = Message,
                    AllowedSources = (AllowedSources ?? new[] { NumberSource.Keyboard, NumberSource.Barcode, NumberSource.NFC }).ToArray()
                };
            }
        }
    }
}

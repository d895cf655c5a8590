using System.Collections.Generic;
using System.Linq;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Contains the configuration for the text input.
    /// </summary>
    public sealed class TextInputConfiguration : IDataInputConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="TextInputConfiguration"/>.
        /// </summary>
        private TextInputConfiguration() { }

        /// <summary>
        /// Gets the input value.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets a value whether the input could be done using multiple lines.
        /// </summary>
        public bool MultiLine { get; private set; }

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
        /// Defaults to an array containing TextSource.Keyboard, TextSource.Barcode, TextSource.NFC.
        /// </remarks>
        public IEnumerable<TextSource> AllowedSources { get; private set; }

        /// <summary>
        /// Provides the builder of the text input configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the initial input text.
            /// </summary>
            public string Text { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets a value whether the input could be done using multiple lines.
            /// </summary>
            public bool MultiLine { get; set; }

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
            /// <remarks>
            /// Defaults to an array containing TextSource.Keyboard, TextSource.Barcode, TextSource.NFC.
            /// </remarks>
            public IEnumerable<TextSource> AllowedSources { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="TextInputConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="TextInputConfiguration"/>.</returns>
            public TextInputConfiguration Build()
            {
                // A null Text becomes an empty string, so consumers never see a null initial text.
                return new TextInputConfiguration
                {
                    Text = Text ?? string.Empty,
                    MultiLine = MultiLine,
                    Title = Title,
                    Message = Message,
                    AllowedSources = (AllowedSources ?? new[] { TextSource.Keyboard, TextSource.Barcode, TextSource.NFC }).ToArray()
                };
            }
        }
    }
}

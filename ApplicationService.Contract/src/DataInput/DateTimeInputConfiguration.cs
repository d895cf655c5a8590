using System;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Contains the configuration for the date time input.
    /// </summary>
    public sealed class DateTimeInputConfiguration : IDataInputConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="DateTimeInputConfiguration"/>.
        /// </summary>
        private DateTimeInputConfiguration() { }
        
        /// <summary>
        /// Gets the lowest date time that could be selected by the user.
        /// </summary>
        public DateTime? MinDate { get; private set; }

        /// <summary>
        /// Gets the highest date time that could be selected by the user.
        /// </summary>
        public DateTime? MaxDate { get; private set; }

        /// <summary>
        /// Gets the date time value that should be preset to the user.
        /// </summary>
        public DateTime? PresetValue { get; private set; }

        /// <summary>
        /// Gets the input mode of the date time input.
        /// </summary>
        public DateTimeInputMode InputMode { get; private set; }

        /// <summary>
        /// Gets the title of the input dialog.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the message of the input dialog.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Provides the builder of the date-time input configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the lowest date time that could be selected by the user.
            /// </summary>
            public DateTime? MinDate { get; set; }

            /// <summary>
            /// Gets or sets the highest date time that could be selected by the user.
            /// </summary>
            public DateTime? MaxDate { get; set; }

            /// <summary>
            /// Gets or sets the date time value that should be preset to the user.
            /// </summary>
            public DateTime? PresetValue { get; set; }

            /// <summary>
            /// Gets or sets the input mode of the date time input.
            /// </summary>
            public DateTimeInputMode InputMode { get; set; }

            /// <summary>
            /// Gets or sets the title of the input dialog.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Gets or sets the message of the input dialog.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="DateTimeInputConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="DateTimeInputConfiguration"/>.</returns>
            public DateTimeInputConfiguration Build()
            {
                // The values are copied as given; MinDate, MaxDate and PresetValue are not
                // compared with each other here, and InputMode defaults to Date.
                return new DateTimeInputConfiguration
                {
                    MaxDate = MaxDate,
                    MinDate = MinDate,
                    PresetValue = PresetValue,
                    InputMode = InputMode,
                    Title = Title,
                    Message = Message,
                };
            }
        }
    }
}

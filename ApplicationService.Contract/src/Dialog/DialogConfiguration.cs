using System.Collections.Generic;

namespace ApplicationService.Contract.Dialog
{
    /// <summary>
    /// Contains the setup for a dialog.
    /// </summary>
    public sealed class DialogConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="DialogConfiguration"/>.
        /// </summary>
        private DialogConfiguration() { }

        /// <summary>
        /// Gets the title of the dialog.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the message of the dialog.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the dialog buttons.
        /// </summary>
        public IEnumerable<DialogButton> Buttons { get; private set; }

        /// <summary>
        /// Gets the dialog type.
        /// </summary>
        public DialogType Type { get; private set; }

        /// <summary>
        /// Gets a value whether the dialog could be dismissed by the user.
        /// </summary>
        public bool IsDismissable { get; private set; }

        /// <summary>
        /// Provides the builder of the dialog configuration.
        /// </summary>
        public sealed class Builder
        {
            /// <summary>
            /// Gets or sets the dialog title.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Gets or sets the dialog message.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Gets or sets the buttons.
            /// </summary>
            public List<DialogButton> Buttons { get; set; } = new List<DialogButton>();

            /// <summary>
            /// Gets or sets the dialog type.
            /// </summary>
            public DialogType Type { get; set; }

            /// <summary>
            /// Gets or sets a value whether the dialog could be dismissed by the user.
            /// </summary>
            public bool IsDismissable { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="DialogConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="DialogConfiguration"/>.</returns>
            public DialogConfiguration Build()
            {
                // Buttons is the builder's own list, not a copy, so later changes to that list
                // show up in configurations already built.
                return new DialogConfiguration
                {
                    Title = Title,
                    Message = Message,
                    Buttons = Buttons,
                    Type = Type,
                    IsDismissable = IsDismissable
                };
            }
        }

        /// <summary>
        /// Provides the dialog types.
        /// </summary>
        public enum DialogType
        {
            /// <summary>
            /// Unknown dialog type.
            /// </summary>
            Unknown,

            /// <summary>
            /// A dialog that requires the user's acknowledgement.
            /// </summary>
            RequireAcknowledgement,

            /// <summary>
            /// A dialog that lets the user pick an option.
            /// </summary>
            OptionPicker,

            /// <summary>
            /// The dialog type is chosen automatically.
            /// </summary>
            Auto,
        }
    }
}

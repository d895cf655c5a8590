using System;

namespace ApplicationService.Contract.Dialog
{
    /// <summary>
    /// Provides the dialog result button used in <see cref="DialogConfiguration"/>.
    /// </summary>
    public class DialogButton
    {
        /// <inheritdoc />
        public DialogButton(string id) => Id = id;

        /// <summary>
        /// Gets the button's unique id.
        /// </summary>
        public string Id { get; }
        
        /// <summary>
        /// Gets the button style.
        /// </summary>
        public DialogButtonStyle Style { get; set; }

        /// <summary>
        /// Gets the action title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets a value whether the button is enabled.
        /// </summary>
        /// <remarks>
        /// The value will be re-evaluated once the dialog is opened.
        /// The default is an observable containing true.
        /// </remarks>
        public IObservable<bool> IsEnabled { get; set; } = System.Reactive.Linq.Observable.Return(true);

        /// <summary>
        /// Provides the <see cref="DialogButton"/> style.
        /// </summary>
        public enum DialogButtonStyle
        {
            /// <summary>
            /// A normal button.
            /// </summary>
            Normal,

            /// <summary>
            /// A cancel button with default dialog cancel action.
            /// </summary>
            Cancel,
            Highlight,
        }
    }
}

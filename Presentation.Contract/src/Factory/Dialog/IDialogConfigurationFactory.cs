using ApplicationService.Contract.Dialog;

namespace Presentation.Contract.Factory.Dialog
{
    /// <summary>
    /// Builds dialog configurations; button ids are returned to identify which button was pressed.
    /// </summary>
    public interface IDialogConfigurationFactory
    {
        /// <summary>
        /// Creates a confirmation dialog to be represented.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="message">The message content of the dialog.</param>
        /// <param name="okButtonId">Button ID for OK button.</param>
        /// <param name="cancelButtonId">Button ID for Cancel button.</param>
        /// <returns>DialogConfiguration that can be represented by IDialogRepresenter</returns>
        DialogConfiguration CreateConfirmationDialog(string title, string message, string okButtonId = "ok", string cancelButtonId = "cancel");

        /// <summary>
        /// Creates a confirmation dialog to be represented where user must confirm before deleting.
        /// </summary>
        /// <param name="title">The title of the dialog. If not given, default message is used and then overridden.</param>
        /// <param name="message">The message content of the dialog. If not given, default message is used and then overridden.</param>
        /// <param name="okButtonId">Button ID for OK button.</param>
        /// <param name="cancelButtonId">Button ID for Cancel button.</param>
        /// <returns>DialogConfiguration that can be represented by IDialogRepresenter</returns>
        DialogConfiguration CreateAreYouSureConfirmationDialog(string title = null, string message = null, string okButtonId = "ok", string cancelButtonId = "cancel");

        /// <summary>
        /// Creates an acknowledgment dialog to be represented.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="message">The message content of the dialog.</param>
        /// <param name="okButtonId">Button ID for OK button.</param>
        /// <returns>DialogConfiguration that can be represented by IDialogRepresenter</returns>
        DialogConfiguration CreateAcknowledgmentDialog(string title, string message, string okButtonId = "ok", string validationButtonTitle = null);
    }
}

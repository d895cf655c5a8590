/*
 * Builds dialog configurations that cannot be dismissed and must be answered by pressing a button.
 * One kind has a single highlighted acknowledgement button. The other has a highlighted OK button
 * followed by a Cancel button. The are-you-sure variant only supplies a localized default title
 * and delegates to the confirmation builder. Both kinds are typed RequireAcknowledgement.
 */
using System.Collections.Generic;
using ApplicationService.Contract.Dialog;
using Presentation.Contract.Factory.Dialog;
using DialogButton = ApplicationService.Contract.Dialog.DialogButton;

namespace Presentation.Implementation.Presentation.Factory.Dialog {
    using Resources = global::Presentation.Resources.i18n.Strings;

    public class DialogConfigurationFactory : IDialogConfigurationFactory {
        /// <summary>
        /// The button id identifies the pressed button to the caller. The title falls back to the
        /// localized OK text when null, so passing only a title and a message gives an "ok" button
        /// labeled with that text.
        /// </summary>
        public DialogConfiguration CreateAcknowledgmentDialog(string title, string message,
            string validationButtonId = "ok", string validationButtonTitle = null) {
            return new DialogConfiguration.Builder {
                Title = title,
                Message = message,
                Buttons = new List<DialogButton> {
                    new DialogButton(validationButtonId) {
                        Style = DialogButton.DialogButtonStyle.Highlight,
                        Title = validationButtonTitle ?? Resources.ButtonOkTitle
                    }
                },
                Type = DialogConfiguration.DialogType.RequireAcknowledgement,
                IsDismissable = false
            }.Build();
        }

        public DialogConfiguration CreateAreYouSureConfirmationDialog(string title = null, string message = null,
            string okButtonId = "ok", string cancelButtonId = "cancel") {
            // Only the title gets a default here; a null message is passed through unchanged to
            // CreateConfirmationDialog.
            return CreateConfirmationDialog(title ?? Resources.DialogAreYouSureTitle, message, okButtonId,
                cancelButtonId);
        }

        /// <summary>
        /// OK is listed before Cancel, as the renderer makes the first button the positive one.
        /// </summary>
        public DialogConfiguration CreateConfirmationDialog(string title, string message, string okButtonId = "ok",
            string cancelButtonId = "cancel") {
            return new DialogConfiguration.Builder {
                Title = title,
                Message = message,
                Buttons = new List<DialogButton> {
                    new DialogButton(okButtonId) {
                        // Both button titles always come from the localized resources. Only the
                        // ids can be set, and they default to "ok" and "cancel".
                        Style = DialogButton.DialogButtonStyle.Highlight, Title = Resources.ButtonOkTitle
                    },
                    new DialogButton(cancelButtonId) {
                        Style = DialogButton.DialogButtonStyle.Cancel, Title = Resources.ButtonCancelTitle
                    }
                },
                Type = DialogConfiguration.DialogType.RequireAcknowledgement,
                IsDismissable = false
            }.Build();
        }
    }
}

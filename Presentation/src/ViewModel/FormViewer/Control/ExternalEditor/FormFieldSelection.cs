/*
 * Immutable record of one form-field interaction, pairing the field view model and the touched box
 * with the FormFieldInteractionHandler interaction type; all three values are fixed in the
 * constructor and exposed read-only.
 */
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor
{
    public class FormFieldSelection
    {
        /// <summary>
        /// Arguments are stored exactly as given; none is checked for null.
        /// </summary>
        public FormFieldSelection(FormViewerFormFieldViewModel formFieldViewModel,
            FormViewerFieldBoxViewModel fieldBox,
            FormFieldInteractionHandler.FormFieldInteractionType interactionType)
        {
            FormFieldViewModel = formFieldViewModel;
            FieldBox = fieldBox;
            InteractionType = interactionType;
        }

        public FormViewerFormFieldViewModel FormFieldViewModel { get; }
        public FormViewerFieldBoxViewModel FieldBox { get; }
        public FormFieldInteractionHandler.FormFieldInteractionType InteractionType { get; }
    }
}

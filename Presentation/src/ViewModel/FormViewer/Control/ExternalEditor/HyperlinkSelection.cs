/*
 * Immutable record of one hyperlink interaction, pairing the field view model and box with the
 * link's URL and the HyperlinkInteractionHandler interaction type; the values are set once in the
 * constructor and exposed read-only.
 */
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor
{
    public class HyperlinkSelection
    {
        /// <summary>
        /// No argument is checked, so url may arrive null or empty.
        /// </summary>
        public HyperlinkSelection(FormViewerFormFieldViewModel formFieldViewModel, FormViewerFieldBoxViewModel fieldBox,
            string url, HyperlinkInteractionHandler.HyperlinkInteractionType interactionType)
        {
            FormFieldViewModel = formFieldViewModel;
            FieldBox = fieldBox;
            Url = url;
            InteractionType = interactionType;
        }

        public FormViewerFormFieldViewModel FormFieldViewModel { get; }
        public FormViewerFieldBoxViewModel FieldBox { get; }
        public string Url { get; }
        public HyperlinkInteractionHandler.HyperlinkInteractionType InteractionType { get; }
    }
}

/*
 * Callback for a hyperlink on a form field. It receives the field, its field box, the URL string
 * and a HyperlinkInteractionType, and asynchronously returns a bool.
 */
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.HyperlinkInteractionHandler
{
    public interface IHyperlinkInteractionHandlerDelegate
    {
        Task<bool> HandleAsync(
            FormViewerFormFieldViewModel formField, 
            FormViewerFieldBoxViewModel fieldBox, 
            string url,
            HyperlinkInteractionType interactionType
        );
    }
}

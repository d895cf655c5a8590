/*
 * Handles an interaction on a form template viewer field asynchronously. It is given the field,
 * the field box involved, and whether the interaction is primary or secondary.
 */
namespace Presentation.ViewModel.FormTemplateViewer
{
    using System.Threading.Tasks;

    using Presentation.ViewModel.FormTemplateViewer.ItemViewModel;

    public interface IFormFieldTemplateInteractionHandlerDelegate
    {
        Task HandleAsync(
            FormTemplateViewerFormFieldTemplateViewModel formField,
            FormTemplateViewerFieldBoxViewModel fieldBox,
            FormFieldInteractionType interactionType);
    }
}

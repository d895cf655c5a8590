/*
 * Callback for form field interactions. It takes the same field, field box and keyed field map as
 * IFormFieldInteractionHandler.HandleAsync, plus a FormFieldInteractionType, and asynchronously
 * returns a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    public interface IFormFieldInteractionHandlerDelegate
    {
        Task<bool> HandleAsync(
            FormViewerFormFieldViewModel formField,
            FormViewerFieldBoxViewModel fieldBox,
            IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields,
            FormFieldInteractionType interactionType
        );
    }
}

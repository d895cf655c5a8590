/*
 * Internal wrapper that exposes its assigned FormFieldInteractionHandlerType alongside a
 * HandleAsync with the same field, field box and keyed field map as IFormFieldInteractionHandler.
 * Unlike that handler, it is not IDisposable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal interface IFormFieldInteractionHandlerWrapper 
    {
        FormFieldInteractionHandlerType AssignedType { get; }

        Task<bool> HandleAsync(
            FormViewerFormFieldViewModel formField,
            FormViewerFieldBoxViewModel fieldBox,
            IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields
        );
    }
}

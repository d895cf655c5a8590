/*
 * Internal, disposable handler for an interaction with one form field. It receives the field, the
 * field box involved and all fields keyed by string, and asynchronously returns a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal interface IFormFieldInteractionHandler : IDisposable
    {
        Task<bool> HandleAsync(
            FormViewerFormFieldViewModel formField,
            FormViewerFieldBoxViewModel fieldBox,
            IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields
        );
    }
}

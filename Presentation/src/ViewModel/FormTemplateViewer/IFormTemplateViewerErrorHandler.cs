/*
 * Receives rendering exceptions together with the form template viewer view model in which they
 * arose.
 */
namespace Presentation.ViewModel.FormTemplateViewer
{
    using System;

    public interface IFormTemplateViewerErrorHandler
    {
        void HandleRenderingException(FormTemplateViewerViewModel formTemplateViewerViewModel, Exception exception);
    }
}

/*
 * Receives exceptions raised while rendering a form viewer, with its view model.
 */
using System;

namespace Presentation.ViewModel.FormViewer
{
    public interface IFormViewerErrorHandler
    {
        void HandleRenderingException(FormViewerViewModel formViewerViewModel, Exception exception);
    }
}

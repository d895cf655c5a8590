/*
 * Receives exceptions raised while rendering an auto-fill editor, with that editor's view model.
 */
using System;

namespace Presentation.ViewModel.FormViewer.AutoFill
{
    public interface IFormAutoFillErrorHandler
    {
        void HandleRenderingException(FormAutoFillEditorViewModel formAutoFillEditorViewModel, Exception exception);
    }
}

/*
 * Receives rendering exceptions together with the document preview view model in which they arose.
 */
namespace Presentation.ViewModel.DocumentPreview
{
    using System;

    public interface IDocumentPreviewErrorHandler
    {
        void HandleRenderingException(DocumentPreviewViewModel documentPreviewViewModel, Exception exception);
    }
}

/*
 * Wraps another rendering-exception handler. Each exception is sent to the error tracker before
 * the same view model and exception are passed on to the wrapped handler unchanged.
 */
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.FormTemplateViewer;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.FormTemplateViewer
{
    public class FormTemplateViewerErrorTrackerErrorHandlerDecorator : IFormTemplateViewerErrorHandler
    {
        private readonly IFormTemplateViewerErrorHandler _innerHandler;
        private readonly IErrorTracker _errorTracker;

        public FormTemplateViewerErrorTrackerErrorHandlerDecorator(IFormTemplateViewerErrorHandler innerHandler, IErrorTracker errorTracker)
        {
            innerHandler.AssertNotNull(nameof(innerHandler));
            errorTracker.AssertNotNull(nameof(errorTracker));

            this._innerHandler = innerHandler;
            this._errorTracker = errorTracker;
        }

        public void HandleRenderingException(FormTemplateViewerViewModel formTemplateViewerViewModel, Exception exception)
        {
            // The error is tracked first. The inner handler may schedule its own UI work for
            // later, so tracking does not wait for that work.
            this._errorTracker.TrackError(exception);
            this._innerHandler.HandleRenderingException(formTemplateViewerViewModel, exception);
        }
    }
}

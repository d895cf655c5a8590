/*
 * Wraps another form viewer error handler so that each exception passed in is first sent to the
 * error tracker and then handed on unchanged to the inner handler.
 */
using System;
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer
{
    using global::Common.Extension;
    using global::Presentation.Contract.ErrorTracking;
    using global::Presentation.ViewModel.FormViewer;

    public class FormViewerErrorTrackerErrorHandlerDecorator : IFormViewerErrorHandler
    {
        private readonly IFormViewerErrorHandler _innerHandler;
        private readonly IErrorTracker _errorTracker;

        public FormViewerErrorTrackerErrorHandlerDecorator(
            IFormViewerErrorHandler innerHandler,
            IErrorTracker errorTracker)
        {
            innerHandler.AssertNotNull("innerHandler");
            errorTracker.AssertNotNull("errorTracker");
            
            this._innerHandler = innerHandler;
            this._errorTracker = errorTracker;
        }

        public void HandleRenderingException(
            FormViewerViewModel formViewerViewModel,
            Exception exception)
        {
            // Tracking comes first, so the error is recorded even if the inner handler throws, and
            // whatever the inner handler then does with the exception, including only logging it.
            this._errorTracker.TrackError(exception);
            this._innerHandler.HandleRenderingException(formViewerViewModel, exception);
        }
    }
}

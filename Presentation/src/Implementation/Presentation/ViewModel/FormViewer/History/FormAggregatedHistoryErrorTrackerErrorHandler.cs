/*
 * Decorates an aggregated history error handler so that each exception is first reported to the
 * error tracker and then passed unchanged, with the same view model, to the inner handler.
 */
using System;
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.History
{
    using global::Common.Extension;
    using global::Presentation.Contract.ErrorTracking;
    using global::Presentation.ViewModel.FormViewer;
    using global::Presentation.ViewModel.FormViewer.History;

    public class FormAggregatedHistoryErrorTrackerErrorHandler : IFormAggregatedHistoryErrorHandler
    {
        private readonly IFormAggregatedHistoryErrorHandler _innerHandler;
        private readonly IErrorTracker _errorTracker;

        public FormAggregatedHistoryErrorTrackerErrorHandler(
            IFormAggregatedHistoryErrorHandler innerHandler,
            IErrorTracker errorTracker)
        {
            innerHandler.AssertNotNull("innerHandler");
            errorTracker.AssertNotNull("errorTracker");
            
            this._innerHandler = innerHandler;
            this._errorTracker = errorTracker;
        }

        public void HandleRenderingException(
            FormAggregatedHistoryViewModel formAggregatedHistoryViewModel,
            Exception exception)
        {
            // Tracked before delegating, so the error is recorded even if the inner handler
            // throws, and also when the inner handler only logs it.
            this._errorTracker.TrackError(exception);
            this._innerHandler.HandleRenderingException(formAggregatedHistoryViewModel, exception);
        }
    }
}

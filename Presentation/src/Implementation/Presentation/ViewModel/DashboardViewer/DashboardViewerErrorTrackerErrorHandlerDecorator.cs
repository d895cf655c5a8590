/*
 * Wraps another rendering-error handler so that each exception is first reported to the error
 * tracker and then passed on, unchanged and with the same view model, to the wrapped handler.
 */
using System;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.DashboardViewer;

namespace Presentation.Implementation.Presentation.ViewModel.DashboardViewer
{
    public class DashboardViewerErrorTrackerErrorHandlerDecorator : IDashboardViewerErrorHandler
    {
        private readonly IDashboardViewerErrorHandler _innerHandler;
        private readonly IErrorTracker _errorTracker;

        public DashboardViewerErrorTrackerErrorHandlerDecorator(IDashboardViewerErrorHandler innerHandler, IErrorTracker errorTracker)
        {
            innerHandler.AssertNotNull(nameof(innerHandler));
            errorTracker.AssertNotNull(nameof(errorTracker));
            
            _innerHandler = innerHandler;
            _errorTracker = errorTracker;
        }

        public void HandleRenderingException(DashboardViewerViewModel dashboardViewerViewModel, Exception exception)
        {
            // Tracking comes first, so the error is recorded even if the inner handler then
            // throws.
            _errorTracker.TrackError(exception);
            
            _innerHandler.HandleRenderingException(dashboardViewerViewModel, exception);
        }
    }
}

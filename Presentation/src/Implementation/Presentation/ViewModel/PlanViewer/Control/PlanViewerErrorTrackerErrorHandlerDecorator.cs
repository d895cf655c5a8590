/*
 * Decorates a plan viewer error handler so that every rendering exception is reported to the error
 * tracker before the wrapped handler deals with it.
 */
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.PlanViewer.Control;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    public class PlanViewerErrorTrackerErrorHandlerDecorator : IPlanViewerErrorHandler
    {
        private readonly IPlanViewerErrorHandler _innerHandler;
        private readonly IErrorTracker _errorTracker;

        public PlanViewerErrorTrackerErrorHandlerDecorator(
            IPlanViewerErrorHandler innerHandler,
            IErrorTracker errorTracker
        )
        {
            innerHandler.AssertNotNull(nameof(innerHandler));
            errorTracker.AssertNotNull(nameof(errorTracker));
            _innerHandler = innerHandler;
            _errorTracker = errorTracker;
        }

        public void HandleRenderingException(
            PlanViewerControlViewModel planViewerControlViewModel,
            Exception exception
        )
        {
            // Tracking comes first and covers all exceptions, including minor ones that the inner
            // handler may only log. If TrackError throws, the inner handler is not reached.
            _errorTracker.TrackError(exception);
            _innerHandler.HandleRenderingException(planViewerControlViewModel, exception);
        }
    }
}

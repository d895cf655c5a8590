/*
 * Handles rendering exceptions for the aggregated form history view in the same way as the form
 * viewer handler, and uses the same interval constant and message strings. Minor viewer-control
 * exceptions are only logged. Any other exception waits until the history view's viewer control is
 * visible, then runs on the main-thread scheduler and either reloads the viewer or shows an error
 * banner with Reload and Dismiss actions. The pending wait lives in one SerialDisposable, and the
 * last handling time, kept per instance, decides whether a viewer-control failure reloads
 * automatically.
 */
using System;
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.History
{
    using ReactiveUI;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using global::Common.Contract.Logger;
    using global::Common.Extension;
    using global::Common.Reactive.Contract.Provider;
    using global::Presentation.Contract.EventTracking;
    using global::Presentation.Contract.Provider;
    using global::Presentation.Exceptions;
    using global::Presentation.Resources.i18n;
    using global::Presentation.ViewModel.Common;
    using global::Presentation.ViewModel.FormViewer.History;

    public class FormAggregatedHistoryErrorHandler : IFormAggregatedHistoryErrorHandler
    {
        private readonly ILogger                      _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IEventTracker      _eventTracker;
        private readonly IConstantProvider  _constantProvider;
        private          bool               _disposedValue;
        /// <summary>
        /// Holds at most one subscription waiting for visibility; a new assignment disposes the old
        /// one, so only the latest exception is handled.
        /// </summary>
        private          SerialDisposable   _serialDisposable;
        /// <summary>
        /// When the last non-minor exception was acted on, measured once the control became
        /// visible; null until the first one, and separate from the form viewer handler's own
        /// timestamp.
        /// </summary>
        private          DateTimeOffset?    _latestRenderingExceptionOccuranceTime;

        public FormAggregatedHistoryErrorHandler(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IConstantProvider constantProvider)
        {
            logger.AssertNotNull("logger");
            schedulerProvider.AssertNotNull("schedulerProvider");
            eventTracker.AssertNotNull("eventTracker");
            constantProvider.AssertNotNull("constantProvider");

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _eventTracker = eventTracker;
            _constantProvider = constantProvider;
            _serialDisposable = new SerialDisposable();
        }

        public void HandleRenderingException(
            FormAggregatedHistoryViewModel formAggregatedHistoryViewModel,
            Exception renderingException)
        {
            // Minor viewer-control exceptions stop here with a warning. They leave the pending
            // wait, the banner and the auto-reload timestamp untouched.
            if (renderingException is ViewerControlRenderingException viewerControlRenderingException &&
                viewerControlRenderingException.Severity ==
                RenderingExceptionSeverity.Minor)
            {
                this._logger.Warn($"Minor rendering exception: {viewerControlRenderingException.Message} -> {viewerControlRenderingException}");
                return;
            }
            
            // Assigning to the SerialDisposable cancels an earlier wait that has not fired yet.
            // WhenAnyValue emits the current value immediately, so an already visible control
            // triggers handling at once; Take(1) limits it to the first time the control is
            // visible.
            this._serialDisposable.Disposable = formAggregatedHistoryViewModel
                                               .WhenAnyValue(x => x.FormViewerControlViewModel.ControlIsVisible)
                                               .Where(x => x)
                                               .Take(1)
                                               .ObserveOn(this._schedulerProvider.MainThreadScheduler)
                                               .Subscribe(_ =>
                                               {
                                                   // Keeps the previous time for the comparison below
                                                   // before storing now. Every exception type updates
                                                   // it, so a non-viewer failure also pushes back the
                                                   // next automatic reload.
                                                   var lastRenderingExceptionOccuranceTime = this._latestRenderingExceptionOccuranceTime;
                                                   this._latestRenderingExceptionOccuranceTime =
                                                       DateTimeOffset.Now;

                                                   if (renderingException is ViewerControlRenderingException)
                                                   {
                                                       // Auto-reload needs no earlier failure or a gap
                                                       // longer than the interval. With a 30-second
                                                       // interval, failures handled at 10 s and 50 s both
                                                       // reload, while one at 55 s gets the banner because
                                                       // only 5 s have passed.
                                                       if (lastRenderingExceptionOccuranceTime is null ||
                                                           DateTimeOffset.Now -
                                                           lastRenderingExceptionOccuranceTime >
                                                           this._constantProvider
                                                               .FormViewerRenderingExceptionAutorecoveryInterval)
                                                       {
                                                           this._logger.Info(
                                                               $"Auto reload Formviewer following a {nameof(ViewerControlRenderingException)}");
                                                           
                                                           // Clears any banner from an earlier failure before
                                                           // reloading.
                                                           formAggregatedHistoryViewModel.WarningMessage = null;
                                                           // InvokeCommand sends one Unit to the reload command
                                                           // and runs it only when the command can execute.
                                                           Observable.Return(Unit.Default).InvokeCommand(formAggregatedHistoryViewModel.ReloadFormViewerCommand);
                                                           return;
                                                       }
                                                   }

                                                   // Shown for exceptions that are not viewer-control
                                                   // ones, and for viewer-control failures too close to
                                                   // the previous one; the user chooses whether to
                                                   // reload.
                                                   formAggregatedHistoryViewModel.WarningMessage = InformativeMessage.Error(
                                                       Strings.FormViewerRenderingExceptionErrorMessage,
                                                       new[]
                                                       {
                                                           new InformativeMessageAction(
                                                               Strings
                                                                   .FormViewerRenderingExceptionReloadActionTitle,
                                                               () =>
                                                               {
                                                                   // Reload records a user event, clears the banner and
                                                                   // invokes the same reload command that auto-recovery
                                                                   // uses.
                                                                   this._eventTracker.UserEvent($"Reloading Formviewer...");
                                                                   
                                                                   formAggregatedHistoryViewModel.WarningMessage = null;
                                                                   Observable.Return(Unit.Default).InvokeCommand(formAggregatedHistoryViewModel.ReloadFormViewerCommand);
                                                               }),
                                                           new InformativeMessageAction(
                                                               Strings.InformativeMessageDismissActionTitle,
                                                               () =>
                                                               {
                                                                   // Dismiss records the event and clears the banner
                                                                   // without reloading.
                                                                   this._eventTracker.UserEvent($"Informative message dismissed");
                                                                   formAggregatedHistoryViewModel.WarningMessage = null;
                                                               })
                                                       });
                                               });
        }

        /// <summary>
        /// Disposing the SerialDisposable ends the pending wait, and any later assignment to it is
        /// disposed on the spot; minor exceptions are still logged after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposedValue)
            {
                if (disposing)
                {
                    this._serialDisposable?.Dispose();
                }

                this._disposedValue = true;
            }
        }

        /// <summary>
        /// Runs with disposing false, so it only marks the instance disposed.
        /// </summary>
        ~FormAggregatedHistoryErrorHandler()
        {
            this.Dispose(disposing: false);
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}

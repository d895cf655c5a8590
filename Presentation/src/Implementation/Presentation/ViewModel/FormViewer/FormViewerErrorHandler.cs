/*
 * Turns rendering exceptions from the form viewer into a logged warning, an automatic reload or an
 * error banner on the view model. Minor viewer-control exceptions are only logged. Any other
 * exception waits until the viewer control is visible, then runs on the main-thread scheduler and
 * either reloads at once or shows a message with Reload and Dismiss actions. One SerialDisposable
 * holds the single pending wait. The time of the last handled exception is kept between calls, so
 * repeated viewer-control failures inside the configured interval stop reloading automatically and
 * fall back to the banner.
 */
using System;
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer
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
    using global::Presentation.ViewModel.FormViewer;

    public class FormViewerErrorHandler : IFormViewerErrorHandler
    {
        private readonly ILogger                      _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IEventTracker      _eventTracker;
        private readonly IConstantProvider  _constantProvider;
        private          bool               _disposedValue;
        /// <summary>
        /// Holds the subscription that waits for the control to become visible; assigning a new one
        /// disposes the previous one, so only the latest exception gets handled.
        /// </summary>
        private          SerialDisposable   _serialDisposable;
        /// <summary>
        /// Time the last non-minor exception was acted on, taken when the control became visible
        /// rather than when the exception was raised; null until the first one.
        /// </summary>
        private          DateTimeOffset?    _latestRenderingExceptionOccuranceTime;

        public FormViewerErrorHandler(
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
            FormViewerViewModel formViewerViewModel,
            Exception renderingException)
        {
            // Minor viewer-control exceptions are only logged. They do not touch the view model,
            // do not replace a pending wait and do not update the timestamp used for the
            // auto-reload window.
            if (renderingException is ViewerControlRenderingException viewerControlRenderingException &&
                viewerControlRenderingException.Severity ==
                RenderingExceptionSeverity.Minor)
            {
                this._logger.Warn($"Minor rendering exception: {viewerControlRenderingException.Message} -> {viewerControlRenderingException}");
                return;
            }
            
            // Replacing the SerialDisposable's content cancels any earlier wait still pending, so
            // of two exceptions arriving while the control is hidden only the second is shown.
            // WhenAnyValue emits the current value first, so this fires right away when the
            // control is already visible; Take(1) ends the subscription after the first visible
            // moment.
            this._serialDisposable.Disposable = formViewerViewModel
                                               .WhenAnyValue(x => x.FormViewerControlViewModel.ControlIsVisible)
                                               .Where(x => x)
                                               .Take(1)
                                               .ObserveOn(this._schedulerProvider.MainThreadScheduler)
                                               .Subscribe(_ =>
                                               {
                                                   // The previous time is read before it is
                                                   // overwritten. The stored time is updated for every
                                                   // exception type, so a non-viewer exception also
                                                   // restarts the auto-reload window.
                                                   var lastRenderingExceptionOccuranceTime = this._latestRenderingExceptionOccuranceTime;
                                                   this._latestRenderingExceptionOccuranceTime =
                                                       DateTimeOffset.Now;

                                                   if (renderingException is ViewerControlRenderingException)
                                                   {
                                                       // Reloads on the first viewer-control failure or
                                                       // when the previous one was handled longer ago than
                                                       // the interval. With a 30-second interval, failures
                                                       // handled at 0 s and 45 s both reload, but one at 50
                                                       // s shows the banner because only 5 s have passed.
                                                       if (lastRenderingExceptionOccuranceTime is null ||
                                                           DateTimeOffset.Now -
                                                           lastRenderingExceptionOccuranceTime >
                                                           this._constantProvider
                                                               .FormViewerRenderingExceptionAutorecoveryInterval)
                                                       {
                                                           this._logger.Info(
                                                               $"Auto reload Formviewer following a {nameof(ViewerControlRenderingException)}");
                                                           
                                                           // Clears any banner left from an earlier failure
                                                           // before the viewer reloads.
                                                           formViewerViewModel.WarningMessage = null;
                                                           // ReactiveUI's InvokeCommand pushes the single Unit
                                                           // into the command, and only if the command can
                                                           // execute at that moment.
                                                           Observable.Return(Unit.Default).InvokeCommand(formViewerViewModel.ReloadFormViewerCommand);
                                                           return;
                                                       }
                                                   }

                                                   // Reached for any exception that is not a
                                                   // viewer-control one, or for a viewer-control one
                                                   // within the interval of the previous; the user then
                                                   // chooses whether to reload.
                                                   formViewerViewModel.WarningMessage = InformativeMessage.Error(
                                                       Strings.FormViewerRenderingExceptionErrorMessage,
                                                       new[]
                                                       {
                                                           new InformativeMessageAction(
                                                               Strings
                                                                   .FormViewerRenderingExceptionReloadActionTitle,
                                                               () =>
                                                               {
                                                                   // Reload records a user event, clears the banner and
                                                                   // runs the same reload command that auto-recovery
                                                                   // uses.
                                                                   this._eventTracker.UserEvent($"Reloading Formviewer...");
                                                                   
                                                                   formViewerViewModel.WarningMessage = null;
                                                                   Observable.Return(Unit.Default).InvokeCommand(formViewerViewModel.ReloadFormViewerCommand);
                                                               }),
                                                           new InformativeMessageAction(
                                                               Strings.InformativeMessageDismissActionTitle,
                                                               () =>
                                                               {
                                                                   // Dismiss only records the event and clears the
                                                                   // banner; the viewer is left as it is.
                                                                   this._eventTracker.UserEvent($"Informative message dismissed");
                                                                   formViewerViewModel.WarningMessage = null;
                                                               })
                                                       });
                                               });
        }

        /// <summary>
        /// Disposing the SerialDisposable ends the pending wait, and any wait assigned to it
        /// afterwards is disposed on assignment; minor exceptions are still logged after disposal.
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
        /// The finalizer passes false, so it only sets the flag and leaves the managed subscription
        /// alone.
        /// </summary>
        ~FormViewerErrorHandler()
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

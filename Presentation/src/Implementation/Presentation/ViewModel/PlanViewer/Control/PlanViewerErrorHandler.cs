/*
 * Reacts to plan viewer rendering failures. Minor viewer control rendering exceptions are only
 * logged. Others wait until the control is visible and then either trigger an automatic reload or
 * show an error message with reload and dismiss actions. A single SerialDisposable holds the
 * pending visibility subscription, so a new failure replaces one that is still waiting. The time
 * of the last handled failure is shared across calls to space out automatic reloads. Disposing the
 * handler cancels the pending subscription.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Exceptions;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.PlanViewer.Control;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    public class PlanViewerErrorHandler
        : IPlanViewerErrorHandler,
            IDisposable
    {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IEventTracker _eventTracker;
        private readonly IConstantProvider _constantProvider;
        private bool _disposedValue;
        /// <summary>
        /// Holds at most one pending visibility subscription. Assigning a new one disposes the
        /// previous one, so if several non-minor exceptions arrive while the control is hidden,
        /// only the newest is acted on.
        /// </summary>
        private SerialDisposable _serialDisposable;
        /// <summary>
        /// Time the last deferred exception was actually handled, which is when the control became
        /// visible, not when the exception was raised. It is null until the first one is handled.
        /// </summary>
        private DateTimeOffset? _latestRenderingExceptionOccuranceTime;

        public PlanViewerErrorHandler(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IConstantProvider constantProvider
        )
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            eventTracker.AssertNotNull(nameof(eventTracker));
            constantProvider.AssertNotNull(nameof(constantProvider));
            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _eventTracker = eventTracker;
            _constantProvider = constantProvider;
            _serialDisposable = new SerialDisposable();
        }

        public void HandleRenderingException(
            PlanViewerControlViewModel planViewerControlViewModel,
            Exception renderingException
        )
        {
            // Minor severity is checked only on ViewerControlRenderingException. Any other
            // exception type, or a non-minor one, falls through to the deferred handling below.
            if (
                renderingException is ViewerControlRenderingException viewerControlRenderingException
                && viewerControlRenderingException.Severity == RenderingExceptionSeverity.Minor
            )
            {
                _logger.Warn(
                    $"Minor rendering exception: {viewerControlRenderingException.Message} -> {viewerControlRenderingException}"
                );
                return;
            }

            // WhenAnyValue emits the current visibility first, so if the control is already
            // visible this fires at once. Take(1) makes it run a single time, and ObserveOn moves
            // the view model updates onto the main thread.
            _serialDisposable.Disposable = planViewerControlViewModel
                .WhenAnyValue(x => x.ControlIsVisible)
                .Where(x => x == true)
                .Take(1)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(
                    _ =>
                    {
                        // The previous time is captured before it is overwritten, so the
                        // comparison below measures the gap between this exception and the last
                        // one handled.
                        var previousRenderingExceptionTime = _latestRenderingExceptionOccuranceTime;
                        _latestRenderingExceptionOccuranceTime = DateTimeOffset.Now;

                        // Auto-reload needs a ViewerControlRenderingException and either no
                        // earlier handled exception or a gap longer than the configured interval.
                        // For example, with a 30 second interval, failures handled 10 seconds
                        // apart show the message instead of reloading again. Any other exception
                        // type always shows the message.
                        if (
                            renderingException is ViewerControlRenderingException
                            && (
                                previousRenderingExceptionTime == null
                                || DateTimeOffset.Now
                                - previousRenderingExceptionTime.Value
                                > _constantProvider.PlanViewerRenderingExceptionAutorecoveryInterval
                            )
                        )
                        {
                            _logger.Info(
                                "Auto reload planViewer following a ViewerControlRenderingException"
                            );
                            // The warning is cleared before reloading so that no stale message
                            // stays over the reloaded viewer.
                            planViewerControlViewModel.WarningMessage = null;
                            Observable
                                .Return(Unit.Default)
                                .InvokeCommand(planViewerControlViewModel.ReloadPlanViewerCommand);
                        }
                        else
                        {
                            // The reload action clears the message and invokes the same reload
                            // command the automatic path uses; the dismiss action only clears it.
                            // Both actions record a user event first.
                            planViewerControlViewModel.WarningMessage =
                                InformativeMessage.Error(
                                    Strings.PlanViewerRenderingExceptionErrorMessage,
                                    new InformativeMessageAction[]
                                    {
                                        new InformativeMessageAction(
                                            Strings.PlanViewerRenderingExceptionReloadActionTitle,
                                            () =>
                                            {
                                                _eventTracker.UserEvent(
                                                    $"Reloading planViewer..."
                                                );
                                                planViewerControlViewModel.WarningMessage = null;
                                                Observable
                                                    .Return(Unit.Default)
                                                    .InvokeCommand(planViewerControlViewModel.ReloadPlanViewerCommand);
                                            }
                                        ),
                                        new InformativeMessageAction(
                                            Strings.InformativeMessageDismissActionTitle,
                                            () =>
                                            {
                                                _eventTracker.UserEvent(
                                                    $"Informative message dismissed"
                                                );
                                                planViewerControlViewModel.WarningMessage = null;
                                            }
                                        )
                                    }
                                );
                        }
                    }
                );
        }

        /// <summary>
        /// Only the explicit Dispose path disposes the subscription; the finalizer passes false and
        /// just marks the instance disposed. The flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _serialDisposable?.Dispose();
                }

                _disposedValue = true;
            }
        }

        ~PlanViewerErrorHandler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

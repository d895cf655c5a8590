/*
 * Handles a dashboard rendering failure by setting an error message on the dashboard view model
 * with two actions, reload and dismiss. The message is assigned on the main-thread scheduler. Each
 * action logs a user event and clears the message, and reload also runs the view model's reload
 * command. The caller keeps ownership of the view model, and the handler holds only a scheduler
 * provider and an event tracker.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.DashboardViewer;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.DashboardViewer
{
    public class DashboardViewerErrorHandler : IDashboardViewerErrorHandler
    {
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IEventTracker _eventTracker;

        public DashboardViewerErrorHandler(ISchedulerProvider schedulerProvider, IEventTracker eventTracker)
        {
            // Both dependencies are checked here, so the reactive pipeline and the action
            // callbacks never have to deal with a missing scheduler or tracker.
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            eventTracker.AssertNotNull(nameof(eventTracker));

            _schedulerProvider = schedulerProvider;
            _eventTracker = eventTracker;
        }

        public void HandleRenderingException(DashboardViewerViewModel dashboardViewerViewModel, Exception renderingException)
        {
            // A single Unit is observed on MainThreadScheduler so that the WarningMessage
            // assignment runs on that scheduler whatever thread reported the failure. The
            // subscription is not kept, and it ends after the one value.
            Observable.Return(Unit.Default)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    dashboardViewerViewModel.WarningMessage = InformativeMessage.Error(
                        Strings.DashboardViewerRenderingExceptionErrorMessage,
                        new[]
                        {
                            new InformativeMessageAction(
                                Strings.DashboardViewerRenderingExceptionReloadActionTitle,
                                () =>
                                {
                                    _eventTracker.UserEvent("Reloading Dashboardviewer...");
                                    // The message is cleared before the reload starts, so the old
                                    // error is gone while the command runs.
                                    dashboardViewerViewModel.WarningMessage = null;
                                    // ReactiveUI's InvokeCommand runs ReloadDashboardViewerCommand
                                    // with the single Unit, and only if the command can execute at
                                    // that moment.
                                    Observable.Return(Unit.Default)
                                        .InvokeCommand(dashboardViewerViewModel.ReloadDashboardViewerCommand);
                                }),
                            new InformativeMessageAction(
                                Strings.InformativeMessageDismissActionTitle,
                                () =>
                                {
                                    _eventTracker.UserEvent("Informative message dismissed");
                                    // Dismiss only clears the message and leaves the dashboard in
                                    // its failed state.
                                    dashboardViewerViewModel.WarningMessage = null;
                                })
                        });
                });
        }
    }
}

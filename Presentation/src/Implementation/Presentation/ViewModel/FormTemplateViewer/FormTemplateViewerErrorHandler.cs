/*
 * Reports a form template rendering failure to the user by setting an error message with Reload
 * and Dismiss actions on the given viewer view model. The view-model change is posted to the
 * main-thread scheduler, so it can run after this method returns. Each action logs a user event
 * through the event tracker and clears the message. Reload then also runs the view model's reload
 * command.
 */
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormTemplateViewer;
using ReactiveUI;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.FormTemplateViewer
{
    public class FormTemplateViewerErrorHandler: IFormTemplateViewerErrorHandler
    {
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IEventTracker _eventTracker;

        public FormTemplateViewerErrorHandler(ISchedulerProvider schedulerProvider, IEventTracker eventTracker)
        {
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            eventTracker.AssertNotNull(nameof(eventTracker));

            this._schedulerProvider = schedulerProvider;
            this._eventTracker = eventTracker;
        }

        public void HandleRenderingException(FormTemplateViewerViewModel formTemplateViewerViewModel, Exception renderingException)
        {
            // A single Unit value passed through ObserveOn moves the WarningMessage assignment
            // onto the main-thread scheduler, whichever thread called this method.
            Observable.Return(System.Reactive.Unit.Default)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    formTemplateViewerViewModel.WarningMessage = global::Presentation.ViewModel
                        .Common.InformativeMessage.Error(global::Presentation.Resources.i18n.Strings.FormTemplateViewerRenderingExceptionErrorMessage, new [] {
                            new InformativeMessageAction(global::Presentation.Resources.i18n.Strings.FormTemplateViewerRenderingExceptionReloadActionTitle, handler: () =>
                            {
                                this._eventTracker.UserEvent("Reloading Form template viewer...");
                                // The message is cleared before the reload starts, so the error
                                // banner closes first.
                                formTemplateViewerViewModel.WarningMessage = null;
                                // ReactiveUI's InvokeCommand runs the reload command once with
                                // this one value, and only when the command can execute at that
                                // moment.
                                Observable.Return(System.Reactive.Unit.Default)
                                    .InvokeCommand(formTemplateViewerViewModel.ReloadFormTemplateViewerCommand);
                            }),
                            new InformativeMessageAction(global::Presentation.Resources.i18n.Strings.InformativeMessageDismissActionTitle, handler: () =>
                            {
                                this._eventTracker.UserEvent("Informative message dismissed");
                                // Dismiss only clears the message and does not retry rendering.
                                formTemplateViewerViewModel.WarningMessage = null;
                            })
                }, null);
                });
        }
    }
}

/*
 * Reports document preview rendering failures to the user as an error banner on the preview view
 * model. The scheduler provider supplies the thread that writes the banner, and the event tracker
 * records when the user closes it. The constructor requires both.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;

using Common.Extension;
using Common.Reactive.Contract.Provider;

using Presentation.Contract.EventTracking;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.DocumentPreview;

namespace Presentation.Implementation.Presentation.ViewModel.DocumentPreview {
    public class DocumentPreviewErrorHandler : IDocumentPreviewErrorHandler {

        /// <summary>
        /// Supplies the main thread scheduler that the banner is set on.
        /// </summary>
        private readonly ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// Records a user event when the banner's dismiss action runs.
        /// </summary>
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// Null dependencies fail here rather than later, when a rendering error arrives.
        /// </summary>
        public DocumentPreviewErrorHandler(ISchedulerProvider schedulerProvider, IEventTracker eventTracker) {
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            eventTracker.AssertNotNull(nameof(eventTracker));

            _schedulerProvider = schedulerProvider;
            _eventTracker = eventTracker;
        }

        /// <summary>
        /// Rendering can fail on a background thread, so the message is set on the main thread
        /// scheduler before the bound view model is touched.
        /// </summary>
        public void HandleRenderingException(DocumentPreviewViewModel documentPreviewViewModel, Exception renderingException) {
            // Return emits a single Unit and completes, so the subscription runs the setter once
            // and ends by itself. The returned subscription is not kept.
            Observable.Return(Unit.Default)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(_ => {
                    // Replaces any current warning; dismissing it records a user event and clears
                    // the message.
                    documentPreviewViewModel.WarningMessage = InformativeMessage.Error(Strings.DocumentPreviewRenderingExceptionErrorMessage,
                                                                                       new[] { new InformativeMessageAction(Strings.InformativeMessageDismissActionTitle,
                                                                                                                    () => {
                                                                                                                        // Runs when the user taps the dismiss action,
                                                                                                                        // possibly long after the subscription above has
                                                                                                                        // completed.
                                                                                                                        _eventTracker.UserEvent("Informative message dismissed");
                                                                                                                        documentPreviewViewModel.WarningMessage = null;
                                                                                                                    }) });
                });
        }
    }
}

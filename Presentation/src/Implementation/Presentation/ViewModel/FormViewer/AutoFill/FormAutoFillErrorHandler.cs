/*
 * Handles a rendering failure in the auto-fill form editor: it logs the exception, then shows an
 * error message on the editor view model whose dismiss action records a user event and clears the
 * message.
 */
using System;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.AutoFill;
 
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    public class FormAutoFillErrorHandler : IFormAutoFillErrorHandler
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
 
        public FormAutoFillErrorHandler(ILogger logger, IEventTracker eventTracker)
        {
            logger.AssertNotNull(nameof(logger));
            eventTracker.AssertNotNull(nameof(eventTracker));
 
            _logger = logger;
            _eventTracker = eventTracker;
        }
 
        public void HandleRenderingException(FormAutoFillEditorViewModel formAutoFillEditorViewModel, Exception renderingException)
        {
            _logger.Error(renderingException);
 
            // Assigning here replaces any warning already shown. The message has only the one
            // dismiss action, and the lambda captures this view model, so dismissing clears the
            // same editor that failed.
            formAutoFillEditorViewModel.WarningMessage = InformativeMessage.Error(Strings.FormViewerRenderingExceptionErrorMessage, new[] { new InformativeMessageAction(Strings.InformativeMessageDismissActionTitle, () =>
            {
                _eventTracker.UserEvent("Informative message dismissed");
                formAutoFillEditorViewModel.WarningMessage = null;
            }) });
        }
    }
}

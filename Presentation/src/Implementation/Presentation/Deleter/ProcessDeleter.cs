/*
 * Deletes a process with the same flow as the issue deleter: a link-field reference check first,
 * then user confirmation. A process referenced by a link gets an acknowledgment dialog with a
 * localized title and message and is kept. An unreferenced process is removed through the process
 * service only when the are-you-sure dialog returns the "ok" button. The event tracker records the
 * request and then either the confirmation or the cancellation.
 */
using Business.Contract.Model.Process;
using Business.Contract.Service.LinkField;
using Business.Contract.Service.Process;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Deleter;
using Presentation.Contract.EventTracking;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using Presentation.Contract.Factory.Dialog;

namespace Presentation.Implementation.Presentation.Deleter
{
    public class ProcessDeleter : IEntityDeleter<IProcess>
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly IProcessService _processService;
        private readonly ILinkFieldService _linkFieldService;

        /// <summary>
        /// Every dependency except the logger is asserted non-null before being stored.
        /// </summary>
        public ProcessDeleter(ILogger logger, IEventTracker eventTracker, IDialogService dialogService, IDialogConfigurationFactory dialogConfigurationFactory, IProcessService processService, ILinkFieldService linkFieldService)
        {
            eventTracker.AssertNotNull(nameof(eventTracker));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            processService.AssertNotNull(nameof(processService));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _logger = logger;
            _eventTracker = eventTracker;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _processService = processService;
            _linkFieldService = linkFieldService;
        }

        public async Task<bool> TryDeleteAsync(IProcess process)
        {
            _logger.Info("Process deletion operation started");

            // Checked before asking the user, so a linked process never reaches the confirmation
            // dialog.
            if (await _linkFieldService.HasBeenReferencedByALinkAsync(process))
            {
                _logger.Info("Process has been linked, cannot delete");

                // The acknowledgment dialog is awaited before the method returns false, and its
                // result is not inspected.
                await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateAcknowledgmentDialog(
                    Resources.i18n.Strings.ProcessDeleterProcessAlreadyLinkedCannotDeleteDialogTitle,
                    Resources.i18n.Strings.ProcessDeleterProcessAlreadyLinkedCannotDeleteDialogMessage,
                    "ok"));
            }
            else
            {
                _eventTracker.UserEvent("Asking for user's confirmation.");

                var dialogResult = await _dialogService.ShowAsync(
                    _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(okButtonId: "ok",
                        cancelButtonId: "cancel"));

                // Only the "ok" id counts as consent; the cancel button or a null ButtonClicked
                // leads to the cancel branch.
                if (dialogResult.ButtonClicked?.Id == "ok")
                {
                    _eventTracker.UserEvent("Confirmed.");
                    // Removal is awaited before true is returned, so a failure in the service
                    // propagates as an exception instead of a false result.
                    await _processService.RemoveProcessAsync(process);
                    return true;
                }
                else
                {
                    _eventTracker.UserEvent("Cancelled.");
                }
            }
            
            return false;
        }
    }
}

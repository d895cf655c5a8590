/*
 * Deletes an issue only if no link field references it and the user confirms in a dialog. A linked
 * issue gets an acknowledgment dialog and is kept. Otherwise an are-you-sure dialog is shown, and
 * only its "ok" button leads to removal through the issue service. The event tracker records each
 * step of the user's choice, and the boolean result tells the caller whether the issue was
 * actually removed.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.LinkField;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Deleter;
using Presentation.Contract.EventTracking;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using Presentation.Contract.Factory.Dialog;

namespace Presentation.Implementation.Presentation.Deleter
{
    public class IssueDeleter : IEntityDeleter<IIssue>
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly IIssueService _issueService;
        private readonly ILinkFieldService _linkFieldService;

        /// <summary>
        /// The logger is stored without the null assertion applied to the other dependencies.
        /// </summary>
        public IssueDeleter(ILogger logger, IEventTracker eventTracker, IDialogService dialogService, IDialogConfigurationFactory dialogConfigurationFactory, IIssueService issueService, ILinkFieldService linkFieldService)
        {
            eventTracker.AssertNotNull(nameof(eventTracker));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            issueService.AssertNotNull(nameof(issueService));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _logger = logger;
            _eventTracker = eventTracker;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _issueService = issueService;
            _linkFieldService = linkFieldService;
        }

        public async Task<bool> TryDeleteAsync(IIssue issue)
        {
            _logger.Info("Issue deletion operation started");

            // The link check runs before any confirmation, so a referenced issue is never offered
            // for deletion.
            if (await _linkFieldService.HasBeenReferencedByALinkAsync(issue))
            {
                _logger.Info("Issue has been linked, cannot delete");

                await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateAcknowledgmentDialog(
                    Resources.i18n.Strings.IssueDeleterIssueAlreadyLinkedCannotDeleteDialogTitle,
                    Resources.i18n.Strings.IssueDeleterIssueAlreadyLinkedCannotDeleteDialogMessage,
                    "ok"));
            }
            else
            {
                _eventTracker.UserEvent("Asking for user's confirmation.");

                var dialogResult = await _dialogService.ShowAsync(
                    _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(okButtonId: "ok",
                        cancelButtonId: "cancel"));

                // These button ids must match the ones passed to the dialog factory above; a
                // dialog closed with no button clicked has a null ButtonClicked and counts as
                // cancel.
                if (dialogResult.ButtonClicked?.Id == "ok")
                {
                    _eventTracker.UserEvent("Confirmed.");
                    await _issueService.RemoveIssueAsync(issue);
                    // True is returned only after the removal task has completed.
                    return true;
                }
                else
                {
                    _eventTracker.UserEvent("Cancelled.");
                }
            }

            // Reached when the issue is linked or the user cancelled.
            return false;
        }
    }
}

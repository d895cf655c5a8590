/*
 * Wraps a dialog service so that the outcome of each dialog is reported to an event tracker after
 * the inner service returns. The result goes back to the caller unchanged. Only the text of the
 * log entry depends on the dialog's type and on the styles of its buttons.
 */
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using Common.Extension;
using Presentation.Contract.EventTracking;

namespace Presentation.Implementation.ApplicationService.Dialog
{
    public class EventLoggerDialogServiceDecorator : IDialogService
    {
        private readonly IDialogService _innerService;
        private readonly IEventTracker _eventTracker;

        public EventLoggerDialogServiceDecorator(IDialogService innerService, IEventTracker eventTracker)
        {
            innerService.AssertNotNull(nameof(innerService));
            eventTracker.AssertNotNull(nameof(eventTracker));

            _innerService = innerService;
            _eventTracker = eventTracker;
        }

        public async Task<DialogResult> ShowAsync(DialogConfiguration dialogConfiguration)
        {
            var result = await _innerService.ShowAsync(dialogConfiguration);
            var buttonClicked = result.ButtonClicked;
            // A null ButtonClicked means no button was chosen, and it is logged as a plain
            // "Cancel" event.
            if (buttonClicked != null)
            {
                // Only an acknowledgement dialog with exactly one Highlight button and one Normal
                // button gets an action label. For example, with buttons [Highlight, Normal],
                // clicking Normal logs "Acknowledge/Confirm" and clicking Highlight logs "Cancel".
                if (dialogConfiguration.Type == DialogConfiguration.DialogType.RequireAcknowledgement &&
                    dialogConfiguration.Buttons.Count(b => b.Style == DialogButton.DialogButtonStyle.Highlight) == 1 &&
                    dialogConfiguration.Buttons.Count(b => b.Style == DialogButton.DialogButtonStyle.Normal) == 1)
                {
                    var action = buttonClicked.Style == DialogButton.DialogButtonStyle.Normal ? "Acknowledge/Confirm" : "Cancel";
                    _eventTracker.UserEvent($"Dialog: Button clicked [action: {action}, id: {buttonClicked.Id}, title: {buttonClicked.Title}]");
                }
                else
                {
                    // Any other dialog shape logs only the id and title of the clicked button.
                    _eventTracker.UserEvent($"Dialog: Button clicked [id: {buttonClicked.Id}, title: {buttonClicked.Title}]");
                }
            }
            else
            {
                _eventTracker.UserEvent($"Cancel");
            }

            return result;
        }
    }
}

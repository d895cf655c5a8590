/*
 * Event payload for a form status change, carrying both the form and the status history entry that
 * records the change, exactly as given to the constructor.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;

namespace Business.Daemon.Automation.EventEmitter.EventArgument
{
    internal class FormStatusChangedTypeAutomationEventArgument : AutomationEventArgument
    {
        public FormStatusChangedTypeAutomationEventArgument(
            IForm form,
            IFormStatusHistory formStatusHistory)
        {
            Form = form;
            FormStatusHistory = formStatusHistory;
        }

        public IForm Form { get; }
        public IFormStatusHistory FormStatusHistory { get; }
    }
}

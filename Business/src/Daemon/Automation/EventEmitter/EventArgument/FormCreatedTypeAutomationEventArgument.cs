/*
 * Event payload holding the form for which an automation event of the form-created type fires.
 */
using Business.Contract.Model.Form;

namespace Business.Daemon.Automation.EventEmitter.EventArgument
{
    internal class FormCreatedTypeAutomationEventArgument : AutomationEventArgument
    {
        public FormCreatedTypeAutomationEventArgument(IForm form)
        {
            Form = form;
        }

        public IForm Form { get; }
    }
}

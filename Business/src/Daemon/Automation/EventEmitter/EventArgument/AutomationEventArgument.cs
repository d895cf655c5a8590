/*
 * Base type for payloads passed to automation actions; it carries no data.
 */
namespace Business.Daemon.Automation.EventEmitter.EventArgument
{
    internal class AutomationEventArgument
    {
        public AutomationEventArgument()
        {
        }
    }
}

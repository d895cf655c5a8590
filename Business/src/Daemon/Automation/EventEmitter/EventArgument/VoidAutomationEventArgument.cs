/*
 * An automation event argument that adds no data to its base type.
 */
namespace Business.Daemon.Automation.EventEmitter.EventArgument
{
    internal class VoidAutomationEventArgument : AutomationEventArgument
    {
        public VoidAutomationEventArgument()
        {
        }
    }
}

/*
 * Adds nothing to IAutomationAction; only the type itself marks this action kind.
 */
using Business.Daemon.Automation.Action.Contract;

namespace Business.Daemon.Automation.Action
{
    internal interface IChangeFormControllerAutomationAction : IAutomationAction
    {
    }
}

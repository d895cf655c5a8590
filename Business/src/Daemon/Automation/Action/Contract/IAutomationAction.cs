/*
 * Runs an automation rule's action for an event. Synchronous and asynchronous variants take the
 * same event argument and rule.
 */
using System.Threading.Tasks;
using Business.Contract.Model.AutomationRule;
using Business.Daemon.Automation.EventEmitter.EventArgument;

namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IAutomationAction
    {
        void Invoke(AutomationEventArgument eventArg, IAutomationRule automationRule);

        Task InvokeAsync(AutomationEventArgument eventArg, IAutomationRule automationRule);
    }
}

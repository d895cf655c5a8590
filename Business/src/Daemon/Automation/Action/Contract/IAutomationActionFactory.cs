/*
 * Creates an executable action from a rule's action definition and a SemaphoreSlim supplied by the
 * caller.
 */
using System.Threading;
using Business.Contract.Model.AutomationRule;

namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IAutomationActionFactory
    {
        IAutomationAction FromAutomationRuleAction(AutomationRuleAction action, SemaphoreSlim semaphore);
    }
}

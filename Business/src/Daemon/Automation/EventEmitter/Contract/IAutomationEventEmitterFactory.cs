/*
 * Creates an event emitter from an automation rule trigger definition.
 */
using Business.Contract.Model.AutomationRule;

namespace Business.Daemon.Automation.EventEmitter.Contract
{
    internal interface IAutomationEventEmitterFactory
    {
        IAutomationEventEmitter FromAutomationRuleTrigger(AutomationRuleTrigger trigger);
    }
}

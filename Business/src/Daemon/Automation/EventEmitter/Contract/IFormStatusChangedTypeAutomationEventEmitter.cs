/*
 * Adds no members to IAutomationEventEmitter; only its type tells this emitter apart.
 */
namespace Business.Daemon.Automation.EventEmitter.Contract
{
    internal interface IFormStatusChangedTypeAutomationEventEmitter : IAutomationEventEmitter
    {
    }
}

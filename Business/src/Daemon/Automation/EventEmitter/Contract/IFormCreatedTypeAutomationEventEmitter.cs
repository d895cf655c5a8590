/*
 * Adds nothing to IAutomationEventEmitter; the type alone separates this emitter from others.
 */
namespace Business.Daemon.Automation.EventEmitter.Contract
{
    internal interface IFormCreatedTypeAutomationEventEmitter : IAutomationEventEmitter
    {
    }
}

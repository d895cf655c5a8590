/*
 * Adds no members to IAutomationEventEmitter; the interface type alone marks this emitter.
 */
namespace Business.Daemon.Automation.EventEmitter.Contract
{
    internal interface IIssueStatusChangedTypeAutomationEventEmitter : IAutomationEventEmitter
    {
    }
}

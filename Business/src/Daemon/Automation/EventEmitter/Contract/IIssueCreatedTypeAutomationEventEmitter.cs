/*
 * Adds nothing to IAutomationEventEmitter; this emitter is distinguished by type alone.
 */
namespace Business.Daemon.Automation.EventEmitter.Contract
{
    internal interface IIssueCreatedTypeAutomationEventEmitter : IAutomationEventEmitter
    {
    }
}

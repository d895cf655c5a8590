/*
 * Event payload holding the issue for which an automation event of the issue-created type fires.
 */
using Business.Contract.Model.Issue;

namespace Business.Daemon.Automation.EventEmitter.EventArgument
{
    internal class IssueCreatedTypeAutomationEventArgument : AutomationEventArgument
    {
        public IssueCreatedTypeAutomationEventArgument(IIssue issue)
        {
            Issue = issue;
        }

        public IIssue Issue { get; }
    }
}

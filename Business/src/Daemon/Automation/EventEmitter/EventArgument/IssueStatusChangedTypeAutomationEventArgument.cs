/*
 * Event payload for an issue status change, pairing the issue with the status history entry that
 * records the change; IssueStatusChangedTypeAutomationEventEmitter builds it from each newly
 * created history entity.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;

namespace Business.Daemon.Automation.EventEmitter.EventArgument
{
    internal class IssueStatusChangedTypeAutomationEventArgument : AutomationEventArgument
    {
        public IssueStatusChangedTypeAutomationEventArgument(
            IIssue issue,
            IIssueStatusHistory issueStatusHistory)
        {
            Issue = issue;
            IssueStatusHistory = issueStatusHistory;
        }

        public IIssue Issue { get; }
        public IIssueStatusHistory IssueStatusHistory { get; }
    }
}

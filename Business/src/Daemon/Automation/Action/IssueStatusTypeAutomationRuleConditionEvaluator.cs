/*
 * Checks a status-changed event against the rule condition's list of status titles. The status
 * comes from the event's status history entry, not from the issue itself.
 */
using System;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Business.Contract.Model.Issue;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Common.Contract.Logger;

namespace Business.Daemon.Automation.Action
{
    internal class IssueStatusTypeAutomationRuleConditionEvaluator : AbstractAutomationRuleConditionEvaluator<IIssueStatusTypeAutomationRuleCondition>
    {
        public IssueStatusTypeAutomationRuleConditionEvaluator(ILogger logger, IIssueStatusTypeAutomationRuleCondition automationRuleCondition) : base(logger, automationRuleCondition)
        {
        }

        public override bool Evaluate(AutomationEventArgument eventArg)
        {
            global::Business.Contract.Model.Issue.Status.IIssueStatus issueStatus = null;

            switch (eventArg)
            {
                case IssueStatusChangedTypeAutomationEventArgument issueStatusChangedEventArg:
                    issueStatus = issueStatusChangedEventArg.IssueStatusHistory.IssueStatus;
                    break;
                default:
                    throw new UnsupportedEventArgumentException();
            }

            // Matching is exact membership by title, not by id, so an empty list gives false and
            // renaming a status changes which rules match.
            return AutomationRuleCondition.IssueStatusTitles.Contains(issueStatus.Title);
        }
    }
}

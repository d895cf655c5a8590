/*
 * Checks whether the issue carried by an issue-created or status-changed event belongs to one of
 * the issue profiles listed in the rule condition, matching by profile id. Any other event
 * argument type throws UnsupportedEventArgumentException.
 */
using System;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Business.Contract.Model.Issue;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Common.Contract.Logger;
using EntitySynchronizer.Contract.Entity;

namespace Business.Daemon.Automation.Action
{
    internal class IssueProfileTypeAutomationRuleConditionEvaluator : AbstractAutomationRuleConditionEvaluator<IIssueProfileTypeAutomationRuleCondition>
    {
        public IssueProfileTypeAutomationRuleConditionEvaluator(ILogger logger, IIssueProfileTypeAutomationRuleCondition automationRuleCondition) : base(logger, automationRuleCondition)
        {
        }

        public override bool Evaluate(AutomationEventArgument eventArg)
        {
            IIssue issue = null;

            switch (eventArg)
            {
                case IssueCreatedTypeAutomationEventArgument issueCreatedEventArg:
                    issue = issueCreatedEventArg.Issue;
                    break;
                case IssueStatusChangedTypeAutomationEventArgument issueStatusChangedEventArg:
                    issue = issueStatusChangedEventArg.Issue;
                    break;
                default:
                    throw new UnsupportedEventArgumentException();
            }

            // This is a membership test on ids: an issue whose profile id is absent from
            // IssueProfileIds gives false, as does an empty list.
            return AutomationRuleCondition.IssueProfileIds.Contains(issue.IssueProfile.Id);
        }
    }
}

/*
 * Matches form-status-changed events against a rule's list of status titles. Evaluate reads the
 * new status from the event's status history entry and returns true when its Title is in
 * FormStatusTitles. Any other event argument throws UnsupportedEventArgumentException.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Common.Contract.Logger;

namespace Business.Daemon.Automation.Action
{
    internal class FormStatusTypeAutomationRuleConditionEvaluator : AbstractAutomationRuleConditionEvaluator<IFormStatusTypeAutomationRuleCondition>
    {
        public FormStatusTypeAutomationRuleConditionEvaluator(ILogger logger, IFormStatusTypeAutomationRuleCondition automationRuleCondition) : base(logger, automationRuleCondition)
        {

        }

        public override bool Evaluate(AutomationEventArgument eventArg)
        {
            IFormStatus resultFormStatus = null;
            // Form-created events are not accepted here, unlike the profile and template
            // evaluators, so a rule using this condition throws on them.
            switch (eventArg)
            {
                case FormStatusChangedTypeAutomationEventArgument formStatusChangedTypeAutomationEventArgument:
                    resultFormStatus = formStatusChangedTypeAutomationEventArgument.FormStatusHistory.FormStatus;
                    break;
                default:
                    throw new UnsupportedEventArgumentException();
            }
            // Matching is by status title, not by an id, so two statuses sharing a title both
            // satisfy the condition.
            return AutomationRuleCondition.FormStatusTitles.Contains(resultFormStatus.Title);
        }
    }
}

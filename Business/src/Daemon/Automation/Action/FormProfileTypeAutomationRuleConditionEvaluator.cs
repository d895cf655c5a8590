/*
 * Matches form-created and form-status-changed events against a rule's set of form profile ids.
 * Evaluate takes the form from either event type and returns true when that form's profile id is
 * in the condition's FormProfileIds. Any other event argument throws
 * UnsupportedEventArgumentException.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Model.Form;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Common.Contract.Logger;
using EntitySynchronizer.Contract.Entity;

namespace Business.Daemon.Automation.Action
{
    internal class FormProfileTypeAutomationRuleConditionEvaluator : AbstractAutomationRuleConditionEvaluator<IFormProfileTypeAutomationRuleCondition>
    {
        public FormProfileTypeAutomationRuleConditionEvaluator(ILogger logger, IFormProfileTypeAutomationRuleCondition automationRuleCondition) : base(logger, automationRuleCondition)
        {
        }

        public override bool Evaluate(AutomationEventArgument eventArg)
        {
            IForm resultForm = null;
            switch (eventArg)
            {
                // Both supported event types expose the form directly, so the profile check below
                // is the same for each.
                case FormCreatedTypeAutomationEventArgument formCreatedTypeAutomationEventArgument when eventArg is FormCreatedTypeAutomationEventArgument:
                    resultForm = formCreatedTypeAutomationEventArgument.Form;
                    break;
                case FormStatusChangedTypeAutomationEventArgument formStatusChangedTypeAutomationEventArgument:
                    resultForm = formStatusChangedTypeAutomationEventArgument.Form;
                    break;
                default:
                    throw new UnsupportedEventArgumentException();
            }

            // Tests membership only: the form's profile id must appear in FormProfileIds, and an
            // empty collection makes every supported event fail this condition.
            return AutomationRuleCondition.FormProfileIds.Contains(resultForm.FormProfile.Id);
        }
    }
}

/*
 * Matches form-created and form-status-changed events against a rule's list of form template
 * codes. Evaluate takes the form from either event and returns true when its template code is in
 * FormTemplateCodes. Any other event argument throws UnsupportedEventArgumentException.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Model.Form;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Common.Contract.Logger;

namespace Business.Daemon.Automation.Action
{
    internal class FormTemplateTypeAutomationRuleConditionEvaluator : AbstractAutomationRuleConditionEvaluator<IFormTemplateTypeAutomationRuleCondition>
    {
        public FormTemplateTypeAutomationRuleConditionEvaluator(ILogger logger, IFormTemplateTypeAutomationRuleCondition automationRuleCondition) : base(logger, automationRuleCondition)
        {
            
        }

        public override bool Evaluate(AutomationEventArgument eventArg)
        {
            IForm resultForm = null;
            // Both accepted event types carry the form itself, so the template code is read the
            // same way for each.
            switch (eventArg)
            {
                case FormCreatedTypeAutomationEventArgument formCreatedTypeAutomationEventArgument when eventArg is FormCreatedTypeAutomationEventArgument:
                    resultForm = formCreatedTypeAutomationEventArgument.Form;
                    break;
                case FormStatusChangedTypeAutomationEventArgument formStatusChangedTypeAutomationEventArgument:
                    resultForm = formStatusChangedTypeAutomationEventArgument.Form;
                    break;
                default:
                    throw new UnsupportedEventArgumentException();
            }
            // Tests membership of the form's template code in FormTemplateCodes, so an empty code
            // list rejects every supported event.
            return AutomationRuleCondition.FormTemplateCodes.Contains(resultForm.FormTemplate.Code);
        }
    }
}

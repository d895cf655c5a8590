/*
 * Automation rule condition keeping form template codes in a set, so each code appears once.
 */
using System.Collections.Generic;

namespace Business.Contract.Model.AutomationRule.Condition
{
    public interface IFormTemplateTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        ISet<string> FormTemplateCodes { get; }
    }
}

/*
 * Condition holding the set of form template codes a rule applies to, fixed at construction.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class FormTemplateTypeAutomationRuleCondition : IFormTemplateTypeAutomationRuleCondition
    {
        public FormTemplateTypeAutomationRuleCondition(IEnumerable<string> templateCodes)
        {
            // Duplicates collapse and null becomes an empty set, e.g. codes a, a, b give {a, b}.
            FormTemplateCodes = new HashSet<string>(templateCodes?.Distinct() ?? Enumerable.Empty<string>());
        }

        public ISet<string> FormTemplateCodes { get; }
    }
}

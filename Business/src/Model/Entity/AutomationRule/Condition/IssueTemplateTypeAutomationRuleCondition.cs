/*
 * Condition holding the set of issue template codes a rule applies to, fixed at construction.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class IssueTemplateTypeAutomationRuleCondition : IIssueTemplateTypeAutomationRuleCondition
    {
        public IssueTemplateTypeAutomationRuleCondition(IEnumerable<string> templateCodes)
        {
            // Duplicates collapse and null becomes an empty set, e.g. codes a, a, b give {a, b}.
            IssueTemplateCodes = new HashSet<string>(templateCodes?.Distinct() ?? Enumerable.Empty<string>());
        }

        public ISet<string> IssueTemplateCodes { get; }
    }
}

/*
 * Condition holding the set of form status titles a rule applies to, fixed at construction.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class FormStatusTypeAutomationRuleCondition : IFormStatusTypeAutomationRuleCondition
    {
        public FormStatusTypeAutomationRuleCondition(IEnumerable<string> statusTitles)
        {
            // Duplicates collapse and null becomes an empty set, e.g. titles a, a, b give {a, b}.
            FormStatusTitles = new HashSet<string>(statusTitles?.Distinct() ?? Enumerable.Empty<string>());
        }

        public ISet<string> FormStatusTitles { get; }
    }
}

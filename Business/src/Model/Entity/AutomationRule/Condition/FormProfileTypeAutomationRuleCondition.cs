/*
 * Condition holding the set of form profile ids a rule applies to, fixed at construction.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class FormProfileTypeAutomationRuleCondition : IFormProfileTypeAutomationRuleCondition
    {
        public FormProfileTypeAutomationRuleCondition(IEnumerable<string> profileIds)
        {
            // Duplicates collapse and null becomes an empty set, e.g. ids a, a, b give {a, b}.
            FormProfileIds = new HashSet<string>(profileIds?.Distinct() ?? Enumerable.Empty<string>());
        }

        public ISet<string> FormProfileIds { get; }
    }
}

/*
 * Condition holding the set of issue profile ids a rule applies to, fixed at construction.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class IssueProfileTypeAutomationRuleCondition : IIssueProfileTypeAutomationRuleCondition
    {
        public IssueProfileTypeAutomationRuleCondition(IEnumerable<string> profileIds)
        {
            // Duplicates collapse and null becomes an empty set, e.g. ids a, a, b give {a, b}.
            IssueProfileIds = new HashSet<string>(profileIds?.Distinct() ?? Enumerable.Empty<string>());
        }

        public ISet<string> IssueProfileIds { get; }
    }
}

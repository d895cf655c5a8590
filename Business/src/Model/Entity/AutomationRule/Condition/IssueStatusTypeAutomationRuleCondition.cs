/*
 * Condition holding the set of issue status titles a rule applies to, fixed at construction.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class IssueStatusTypeAutomationRuleCondition : IIssueStatusTypeAutomationRuleCondition
    {
        public IssueStatusTypeAutomationRuleCondition(IEnumerable<string> statusTitles)
        {
            // Duplicates collapse and null becomes an empty set, e.g. titles a, a, b give {a, b}.
            IssueStatusTitles = new HashSet<string>(statusTitles?.Distinct() ?? Enumerable.Empty<string>());
        }

        public ISet<string> IssueStatusTitles { get; }
    }
}

/*
 * Puts rules that have a tag beginning with one of the listed prefixes ahead of all other rules,
 * keeping the order within each group.
 */
using System.Collections.Generic;
using System.Linq;
using ModelAutomationRule = Business.Contract.Model.AutomationRule.IAutomationRule;

namespace Business.Service.AutomationRule
{
    internal class AutomationRuleSorter : IAutomationRuleSorter
    {
        private static readonly string[] _companyLevelDefinedTagPrefix = new string[]
        {
            "issueTemplate:",
            "formTemplate:",
        };

        public IEnumerable<ModelAutomationRule> SortAutomationRules(IEnumerable<ModelAutomationRule> automationRules)
        {
            if (automationRules == null)
            {
                return null;
            }

            // OrderBy is a stable sort. For example, A with tag "x" followed by B with tag
            // "formTemplate:1" becomes B, A, and two rules with the same key keep their input
            // order.
            return automationRules
                .OrderBy(r =>
                {
                    // A rule with no tags at all gets key 1.
                    if (r.Tags.Any(t => _companyLevelDefinedTagPrefix.Any(p => t.StartsWith(p))))
                    {
                        return 0;
                    }

                    return 1;
                })
                .ToList();
        }
    }
}

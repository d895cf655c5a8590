/*
 * Condition with no specific shape, keeping a raw type name and its string values exactly as
 * assigned.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class UnknownTypeAutomationRuleCondition : IUnknownTypeAutomationRuleCondition
    {
        public string Type { get; set; }
        public IEnumerable<string> Value { get; set; }
    }
}

/*
 * Option with no specific shape, keeping a raw type name and its string values as assigned.
 */
using Business.Contract.Model.AutomationRule.Option;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Option
{
    internal class UnknownTypeAutomationRuleOption : IUnknownTypeAutomationRuleOption
    {
        public string Type { get; set; }
        public IEnumerable<string> Value { get; set; }
    }
}

/*
 * Rule model with trigger, conditions, options, action and tags, whose Id is fixed at
 * construction. ToString renders the rule as a framed multi-line text block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Model.AutomationRule.Option;

namespace Business.Model.Entity.AutomationRule
{
    internal class AutomationRule : IAutomationRule
    {
        public AutomationRuleTrigger Trigger { get; set; }
        public IEnumerable<IAutomationRuleCondition> Conditions { get; set; }
        public IEnumerable<IAutomationRuleOption> Options { get; set; }
        public AutomationRuleAction Action { get; set; }
        public string Id { get; }
        public IEnumerable<string> Tags { get; set; }

        public AutomationRule(string id)
        {
            Id = id;
        }

        public override string ToString()
        {
            // Null conditions or options print as empty brackets. The leading blank line and the
            // dashed lines frame the block, and Trigger is not printed.
            var sb = new StringBuilder()
                .AppendLine("")
                .AppendLine("---------------------------------------")
                .AppendLine($"Id: [{Id}]")
                .AppendLine($"Action [{Action}]")
                .AppendLine($"Conditions [{string.Join(",", Conditions?.Select(i => i.ToString()) ?? Enumerable.Empty<string>())}]")
                .AppendLine($"Options [{string.Join(",", Options?.Select(i => i.ToString()) ?? Enumerable.Empty<string>())}]")
                .AppendLine($"Tags [{string.Join(",", Tags)}]")
                .AppendLine("---------------------------------------");

            return sb.ToString();
        }
    }
}

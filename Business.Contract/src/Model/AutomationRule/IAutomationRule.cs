/*
 * Describes an automation rule as an id, one trigger, sequences of conditions and options, one
 * action and a set of tags. The aliases shorten the condition and option interface names from
 * their sub-namespaces.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AutomationRuleCondition = Business.Contract.Model.AutomationRule.Condition.IAutomationRuleCondition;
using AutomationRuleOption = Business.Contract.Model.AutomationRule.Option.IAutomationRuleOption;

namespace Business.Contract.Model.AutomationRule
{
    public interface IAutomationRule
    {
        string Id { get; }
        AutomationRuleTrigger Trigger { get; }
        IEnumerable<AutomationRuleCondition> Conditions { get; }
        IEnumerable<AutomationRuleOption> Options { get; }
        AutomationRuleAction Action { get; }
        IEnumerable<string> Tags { get; }
    }
}

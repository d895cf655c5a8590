/*
 * Condition holding the issue expressions a rule tests, as a settable sequence stored unchanged.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class IssueDataTypeAutomationRuleCondition : IIssueDataTypeAutomationRuleCondition
    {
        public IEnumerable<ExpressionsOfIssue> Expressions { get; set; }
    }
}

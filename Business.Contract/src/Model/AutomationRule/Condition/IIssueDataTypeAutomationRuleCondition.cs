/*
 * Issue counterpart of the form data condition, holding a sequence of ExpressionsOfIssue entries.
 */
using System.Collections.Generic;

namespace Business.Contract.Model.AutomationRule.Condition
{
    public interface IIssueDataTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        IEnumerable<ExpressionsOfIssue> Expressions { get; }
    }
}

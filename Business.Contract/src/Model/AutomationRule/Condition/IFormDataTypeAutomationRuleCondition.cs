/*
 * Automation rule condition holding a sequence of ExpressionsOfForm entries to test against form
 * data.
 */
using System.Collections.Generic;

namespace Business.Contract.Model.AutomationRule.Condition
{
    public interface IFormDataTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        IEnumerable<ExpressionsOfForm> Expressions { get; }
    }
}

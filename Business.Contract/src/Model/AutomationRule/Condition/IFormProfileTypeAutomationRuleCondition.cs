/*
 * Automation rule condition holding form profile ids in a set, so duplicate ids collapse into one.
 */
using System.Collections.Generic;

namespace Business.Contract.Model.AutomationRule.Condition
{
    public interface IFormProfileTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        ISet<string> FormProfileIds { get; }
    }
}

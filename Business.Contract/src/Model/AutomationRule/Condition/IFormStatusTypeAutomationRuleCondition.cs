/*
 * Automation rule condition keeping form status titles in a set, so no title appears twice.
 */
using System.Collections.Generic;

namespace Business.Contract.Model.AutomationRule.Condition
{
    public interface IFormStatusTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        ISet<string> FormStatusTitles { get; }
    }
}

/*
 * Takes a sequence of automation rules and returns them as a sequence in the order the
 * implementation determines.
 */
using System.Collections.Generic;
using Business.Contract.Model.AutomationRule;
using Business.Delegate;

namespace Business.Service.AutomationRule
{
    internal interface IAutomationRuleSorter
    {
        IEnumerable<IAutomationRule> SortAutomationRules(
            IEnumerable<IAutomationRule> automationRules
        );
    }
}

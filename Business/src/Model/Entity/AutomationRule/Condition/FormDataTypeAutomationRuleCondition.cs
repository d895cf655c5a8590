/*
 * Condition holding the form expressions a rule tests, as a settable sequence stored unchanged.
 */
using Business.Contract.Model.AutomationRule.Condition;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Condition
{
    internal class FormDataTypeAutomationRuleCondition : IFormDataTypeAutomationRuleCondition
    {
        public IEnumerable<ExpressionsOfForm> Expressions { get; set; }
    }
}

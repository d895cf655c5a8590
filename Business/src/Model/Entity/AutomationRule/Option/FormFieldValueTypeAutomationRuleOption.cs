/*
 * Option listing form field values as a settable sequence, stored without any filtering or
 * copying.
 */
using Business.Contract.Model.AutomationRule.Option;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Option
{
    internal class FormFieldValueTypeAutomationRuleOption : IFormFieldValueTypeAutomationRuleOption
    {
        public IEnumerable<FormFieldValue> Values { get; set; }
    }
}

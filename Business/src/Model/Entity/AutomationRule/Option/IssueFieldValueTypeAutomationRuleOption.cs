/*
 * Option listing issue field values as a settable sequence, stored without any filtering or
 * copying.
 */
using Business.Contract.Model.AutomationRule.Option;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Option
{
    internal class IssueFieldValueTypeAutomationRuleOption : IIssueFieldValueTypeAutomationRuleOption
    {
        public IEnumerable<IssueFieldValue> Values { get; set; }
    }
}

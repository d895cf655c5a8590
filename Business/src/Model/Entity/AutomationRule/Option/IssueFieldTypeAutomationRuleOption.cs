/*
 * Option listing issue field version reference ids as a settable sequence, stored unchanged.
 */
using Business.Contract.Model.AutomationRule.Option;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Option
{
    internal class IssueFieldTypeAutomationRuleOption : IIssueFieldTypeAutomationRuleOption
    {
        public IEnumerable<string> VersionReferenceIds { get; set; }
    }
}

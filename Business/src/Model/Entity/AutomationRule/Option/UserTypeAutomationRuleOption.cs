/*
 * Option listing user ids as a settable sequence, stored without filtering or copying.
 */
using Business.Contract.Model.AutomationRule.Option;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Option
{
    internal class UserTypeAutomationRuleOption : IUserTypeAutomationRuleOption
    {
        public IEnumerable<string> UserIds { get; set; }
    }
}

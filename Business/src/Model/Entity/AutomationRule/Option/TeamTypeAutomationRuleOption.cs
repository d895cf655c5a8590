/*
 * Option listing team ids as a settable sequence, stored without filtering or copying.
 */
using Business.Contract.Model.AutomationRule.Option;
using System.Collections.Generic;

namespace Business.Model.Entity.AutomationRule.Option
{
    internal class TeamTypeAutomationRuleOption : ITeamTypeAutomationRuleOption
    {
        public IEnumerable<string> TeamIds { get; set; }
    }
}

using Business.Contract.Model.AutomationRule;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    /// <summary>
    /// Converts automation rule trigger codes with exact, case-sensitive matching.
    /// </summary>
    class AutomationRuleTriggerConverter : AbstractEnumConverter<AutomationRuleTrigger>
    {
        public override AutomationRuleTrigger FromString(string value)
        {
            switch (value)
            {
                case "formCreate": return AutomationRuleTrigger.FORM_CREATE;
                case "issueChangeStatus": return AutomationRuleTrigger.ISSUE_CHANGE_STATUS;
                case "issueCreate": return AutomationRuleTrigger.ISSUE_CREATE;
                case "formChangeStatus": return AutomationRuleTrigger.FORM_CHANGE_STATUS;
            }
            // Any trigger code not listed gives UNKNOWN.
            return AutomationRuleTrigger.UNKNOWN;
        }
    }
}

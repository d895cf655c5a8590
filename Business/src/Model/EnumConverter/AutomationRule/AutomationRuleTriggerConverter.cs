/*
 * Maps automation-rule trigger strings such as "issueCreate" to AutomationRuleTrigger values by
 * exact match, returning Unknown for null or any other string.
 */
using Business.Contract.Model.AutomationRule;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    class AutomationRuleTriggerConverter : AbstractEnumConverter<AutomationRuleTrigger>
    {
        public override AutomationRuleTrigger FromString(string value)
        {
            switch (value)
            {
                case "formCreate": return AutomationRuleTrigger.FormCreated;
                // Wire names are verb-first ("issueChangeStatus") while enum names are past tense
                // (IssueStatusChanged), so each pairing has to be read line by line.
                case "issueChangeStatus": return AutomationRuleTrigger.IssueStatusChanged;
                case "issueCreate": return AutomationRuleTrigger.IssueCreated;
                case "formChangeStatus": return AutomationRuleTrigger.FormStatusChanged;
            }
            return AutomationRuleTrigger.Unknown;
        }
    }
}

using Business.Contract.Model.AutomationRule;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    /// <summary>
    /// Converts automation rule action codes. Matching is exact and case-sensitive.
    /// </summary>
    class AutomationRuleActionConverter : AbstractEnumConverter<AutomationRuleAction>
    {
        public override AutomationRuleAction FromString(string value)
        {
            switch (value)
            {
                // The form and issue actions are mirror images of each other. "formEdit" and
                // "issueEdit" each have their own member.
                case "formAssign": return AutomationRuleAction.FORM_ASSIGN;
                case "formAssignByFormField": return AutomationRuleAction.FORM_ASSIGN_BY_FORM_FIELD;
                case "formAssignToController": return AutomationRuleAction.FORM_ASSIGN_TO_CONTROLLER;
                case "formChangeController": return AutomationRuleAction.FORM_CHANGE_CONTROLLER;
                case "formChangeControllerByFormField": return AutomationRuleAction.FORM_CHANGE_CONTROLLER_BY_FORM_FIELD;
                case "formEdit": return AutomationRuleAction.FORM_EDIT;
                case "issueAssign": return AutomationRuleAction.ISSUE_ASSIGN;
                case "issueAssignByIssueField": return AutomationRuleAction.ISSUE_ASSIGN_BY_ISSUE_FIELD;
                case "issueAssignToController": return AutomationRuleAction.ISSUE_ASSIGN_TO_CONTROLLER;
                case "issueEdit": return AutomationRuleAction.ISSUE_EDIT;
                case "issueChangeController": return AutomationRuleAction.ISSUE_CHANGE_CONTROLLER;
                case "issueChangeControllerByIssueField": return AutomationRuleAction.ISSUE_CHANGE_CONTROLLER_BY_ISSUE_FIELD;
            }
            // An unmatched action code gives UNKNOWN, and a null value throws.
            return AutomationRuleAction.UNKNOWN;
        }
    }
}

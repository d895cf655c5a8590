/*
 * Maps the lower-camel-case action strings of automation rules onto the AutomationRuleAction enum,
 * using an exact, case-sensitive string match in a single FromString override.
 */
using Business.Contract.Model.AutomationRule;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    class AutomationRuleActionConverter : AbstractEnumConverter<AutomationRuleAction>
    {
        /// <summary>
        /// Each wire string starts with the entity it acts on (form or issue) and then names the
        /// action. A string with other casing, such as "FormAssign", or any unlisted value falls
        /// through to Unknown instead of throwing.
        /// </summary>
        public override AutomationRuleAction FromString(string value)
        {
            switch (value)
            {
                case "formAssign": return AutomationRuleAction.AssignForm;
                case "formAssignByFormField": return AutomationRuleAction.AssignFormByFormField;
                case "formAssignToController": return AutomationRuleAction.AssignFormToController;
                case "formChangeController": return AutomationRuleAction.ChangeFormController;
                case "formChangeControllerByFormField": return AutomationRuleAction.ChangeFormControllerByFormField;
                case "formEdit": return AutomationRuleAction.EditForm;
                case "issueAssign": return AutomationRuleAction.AssignIssue;
                case "issueAssignByIssueField": return AutomationRuleAction.AssignIssueByIssueField;
                case "issueAssignToController": return AutomationRuleAction.AssignIssueToController;
                case "issueEdit": return AutomationRuleAction.EditIssue;
                case "issueChangeController": return AutomationRuleAction.ChangeIssueController;
                case "issueChangeControllerByIssueField": return AutomationRuleAction.ChangeIssueControllerByIssueField;
            }
            // Null input also ends here, because a switch on a null string matches no case label.
            return AutomationRuleAction.Unknown;
        }
    }
}

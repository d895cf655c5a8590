/*
 * Lists the actions an automation rule can take. Unknown holds the default value zero; it is
 * followed by six issue actions, which six form actions then mirror.
 */
namespace Business.Contract.Model.AutomationRule
{
    public enum AutomationRuleAction
    {
        Unknown,

        AssignIssue,

        AssignIssueByIssueField,

        AssignIssueToController,

        ChangeIssueController,

        ChangeIssueControllerByIssueField,

        EditIssue,

        AssignForm,

        AssignFormByFormField,

        AssignFormToController,

        ChangeFormController,

        ChangeFormControllerByFormField,

        EditForm
    }
}

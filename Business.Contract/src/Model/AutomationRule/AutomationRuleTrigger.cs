/*
 * Rule triggers; Unknown is the zero default, followed by issue events and then form events.
 */
namespace Business.Contract.Model.AutomationRule
{
    public enum AutomationRuleTrigger
    {
        Unknown,

        IssueStatusChanged,

        IssueCreated,

        FormStatusChanged,

        FormCreated
    }
}

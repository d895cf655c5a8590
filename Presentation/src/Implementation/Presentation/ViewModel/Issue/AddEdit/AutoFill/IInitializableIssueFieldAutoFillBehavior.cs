/*
 * Init returns the ready issue-field auto-fill behavior; keepOriginalValue is false when omitted.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    using global::Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;

    internal interface IInitializableIssueFieldAutoFillBehavior
    {
        IIssueFieldAutoFillBehavior Init(bool keepOriginalValue = false);
    }
}

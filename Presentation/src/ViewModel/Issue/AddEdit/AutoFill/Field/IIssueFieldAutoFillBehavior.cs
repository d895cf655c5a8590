namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    /// <summary>
    /// How an auto-fill field takes its value from the source issue.
    /// </summary>
    public interface IIssueFieldAutoFillBehavior
    {
    }
}

/*
 * Issue auto-fill field that reports whether its text is multi-line.
 */
namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public interface IMultiLineTextField
    {
        bool IsMultiLine { get; }
    }
}

/*
 * Issue edit field that reports whether its text is multi-line.
 */
namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public interface IMultiLineTextField
    {
        bool IsMultiLine { get; }
    }
}

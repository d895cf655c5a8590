/*
 * Auto-fill field that reports whether its text is multi-line.
 */
namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public interface IMultiLineTextField
    {
        bool IsMultiLine { get; }
    }
}

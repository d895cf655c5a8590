/*
 * Inline editor field that reports whether its text is multi-line.
 */
namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public interface IMultiLineTextField
    {
        bool IsMultiLine { get; }
    }
}

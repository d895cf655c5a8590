/*
 * Inline history entry for a text field, with its text and a multi-line flag.
 */
namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface ITextValueFormFieldHistoryViewModel : IFormFieldHistoryViewModel
    {
        string Text { get; }
        bool IsMultiLine { get; }
    }
}

/*
 * Inline history entry for a checkbox field, exposing whether it is checked.
 */
namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface ICheckboxValueFormFieldHistoryViewModel : IFormFieldHistoryViewModel
    {
        bool IsChecked { get; }
    }
}

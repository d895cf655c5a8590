/*
 * Base inline history field: its label, a new-change flag and an action command.
 */
using System.Windows.Input;

namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface IFormFieldHistoryViewModel
    {
        string FieldLabel { get; }
        bool IsNewChange { get; }
        ICommand ActionCommand { get; }
    }
}

/*
 * Chronological entry for a status change: its status label, a note, and a command for selecting a
 * hyperlink.
 */
using System.Windows.Input;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Issue.History
{
    public interface IStatusChangeChronologicalItemHistoryViewModel : IChronologicalItemHistoryViewModel
    {
        StatusLabel Status { get; }
        string Note { get; }

        ICommand SelectHyperlinkCommand { get; }
    }
}

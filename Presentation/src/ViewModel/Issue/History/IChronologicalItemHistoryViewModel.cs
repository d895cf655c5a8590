/*
 * Base chronological history entry: who created it and its date label.
 */
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Issue.History
{
    public interface IChronologicalItemHistoryViewModel
    {
        string CreatedBy { get; }
        RecordDateLabel Date { get; }
    }
}

/*
 * One aggregated issue history entry: snapshot type, who created it, a date label, client id,
 * status state, title and subtitle states, and the field view models it holds.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.Field;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Issue.History
{
    public interface IAggregatedItemHistoryViewModel
    {
        string SnapshotType { get; }
        string CreatedBy { get; }
        RecordDateLabel Date { get; }
        string ClientId { get; }
        IStatusState StatusState { get; }
        ITextState TitleState { get; }
        ITextState SubtitleState { get; }

        IEnumerable<IFieldViewModel> Fields { get; }
    }
}

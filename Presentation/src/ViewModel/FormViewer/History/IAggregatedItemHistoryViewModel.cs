/*
 * One aggregated form history entry: snapshot type, who created it, a date label, a status state,
 * and the field view models it holds.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface IAggregatedItemHistoryViewModel
    {
        string SnapshotType { get; }
        string CreatedBy { get; }
        RecordDateLabel Date { get; }
        IStatusState StatusState { get; }
        IEnumerable<IFieldViewModel> Fields { get; }
    }
}

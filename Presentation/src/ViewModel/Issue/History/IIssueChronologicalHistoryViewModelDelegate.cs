/*
 * Backs chronological issue history. Settings are streamed per issue context and can be changed
 * through a call that returns whether it succeeded. History entries are built from the snapshot
 * list. Building defaults to SnapshotMode.All and SnapshotOrder.Ascending, so a caller that wants
 * only status changes or a different order must pass those values explicitly.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.ItemHistory;
using Presentation.Contract.Context;
using Presentation.ViewModel.Issue.History;

namespace Presentation.ViewModel.Issue.History
{
    public interface IIssueChronologicalHistoryViewModelDelegate
    {
        IObservable<ChronologicalHistorySettings> ObserveSettings(IIssueContext issueContext);
        bool TryChangeSettings(IIssueContext issueContext, ChronologicalHistorySettings settings);
        
        IEnumerable<IChronologicalItemHistoryViewModel> BuildChronologicalItemHistoryViewModels(
            IIssueContext issueContext,
            IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>> snapshots,
            SnapshotMode snapshotMode = SnapshotMode.All,
            SnapshotOrder snapshotOrder = SnapshotOrder.Ascending
        );
    }
}

/*
 * Builds aggregated issue history view models from an issue context and a read-only list of item
 * state snapshots. Each snapshot pairs IIssueStatusHistory with IIssueFieldHistory.
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.ItemHistory;
using Presentation.Contract.Context;

namespace Presentation.ViewModel.Issue.History
{
    public interface IIssueAggregatedHistoryViewModelDelegate
    {
        IEnumerable<IAggregatedItemHistoryViewModel> BuildAggregatedItemHistoryViewModels(
            IIssueContext issueContext,
            IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>> snapshots
        );
    }
}

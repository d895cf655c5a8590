/*
 * Builds aggregated history view models for a form from a read-only list of item state snapshots.
 * Each snapshot pairs IFormStatusHistory with IFormFieldHistory.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.ItemHistory;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface IFormAggregatedHistoryViewModelDelegate
    {
        IEnumerable<IAggregatedItemHistoryViewModel> BuildAggregatedItemHistoryViewModels(
            IForm form,
            IReadOnlyList<IItemStateSnapshot<IFormStatusHistory, Business.Contract.Model.Form.Field.IFormFieldHistory>>
                snapshots);
    }
}

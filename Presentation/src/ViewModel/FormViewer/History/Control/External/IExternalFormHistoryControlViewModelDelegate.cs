/*
 * Converts one aggregated history entry into field view models for the external form history
 * control.
 */
using System.Collections.Generic;
using Presentation.ViewModel.FormViewer.History;

namespace Presentation.ViewModel.FormViewer.History.Control.External
{
    public interface IExternalFormHistoryControlViewModelDelegate
    {
        IEnumerable<IExternalFormHistoryControlFieldViewModel> ConvertAggregate(
            IAggregatedItemHistoryViewModel aggregatedItemHistoryViewModel);
    }
}

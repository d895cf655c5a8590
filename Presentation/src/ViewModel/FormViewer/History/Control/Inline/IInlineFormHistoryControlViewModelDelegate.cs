/*
 * Converts one aggregated history entry into page view models for the inline form history control.
 */
using System.Collections.Generic;
using Presentation.ViewModel.FormViewer.History;

namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface IInlineFormHistoryControlViewModelDelegate
    {
        IEnumerable<IFormPageViewModel> ConvertAggregate(IAggregatedItemHistoryViewModel aggregatedItemHistoryViewModel);
    }
}

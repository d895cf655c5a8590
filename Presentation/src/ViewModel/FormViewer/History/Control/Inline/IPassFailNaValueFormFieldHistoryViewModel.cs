/*
 * Inline history entry for a pass/fail/NA field, exposing its PassFailNa value.
 */
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface IPassFailNaValueFormFieldHistoryViewModel : IFormFieldHistoryViewModel
    {
        PassFailNa Value { get; }
    }
}

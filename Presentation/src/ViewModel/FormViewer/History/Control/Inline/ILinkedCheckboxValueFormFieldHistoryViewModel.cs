/*
 * Inline history entry for linked checkboxes, each exposed as a checkbox history entry.
 */
using System.Collections.Generic;

namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface ILinkedCheckboxValueFormFieldHistoryViewModel : IFormFieldHistoryViewModel
    {
        IEnumerable<ICheckboxValueFormFieldHistoryViewModel> Checkboxes { get; }
    }
}

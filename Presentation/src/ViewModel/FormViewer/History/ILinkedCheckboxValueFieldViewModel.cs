/*
 * History field made of linked checkboxes, each a checkbox field view model.
 */
using System.Collections.Generic;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface ILinkedCheckboxValueFieldViewModel : IFieldViewModel
    {
        IEnumerable<ICheckboxValueFieldViewModel> Checkboxes { get; }
    }
}

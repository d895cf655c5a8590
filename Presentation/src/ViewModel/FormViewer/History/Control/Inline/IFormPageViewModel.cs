/*
 * Page of field history entries that is also an IGrouping keyed by string. It carries the page
 * name, the page number as text and the fields as a read-only list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface IFormPageViewModel : IGrouping<string, IFormFieldHistoryViewModel>
    {
        string Page { get; }
        string PageNumber { get; }
        IReadOnlyList<IFormFieldHistoryViewModel> Fields { get; }

    }
}

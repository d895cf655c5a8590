/*
 * Inline history entry for a resource field, exposing the resource view model.
 */
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public interface IResourceValueFormFieldHistoryViewModel : IFormFieldHistoryViewModel
    {
        IResourceViewModel Resource { get; }
    }
}

/*
 * Resource history field whose resource view model is wrapped in a state.
 */
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface IResourceValueFieldViewModel : IFieldViewModel
    {
        IState<IResourceViewModel> ResourceState { get; }
    }
}

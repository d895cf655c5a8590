/*
 * Resource history field whose resource view model is wrapped in a state carrying a new-change
 * flag.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Presentation.ViewModel.Resource;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.History
{
    public interface IResourceValueFieldViewModel : IFieldViewModel
    {
        IState<IResourceViewModel> ResourceState { get; }
    }
}

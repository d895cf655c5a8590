using ApplicationService.Contract.Navigation;
using ReactiveUI;

namespace Presentation.ViewModel
{
    /// <summary>
    /// A reactive view model that the navigation service can show; its resources are released on
    /// disposal.
    /// </summary>
    public interface IBaseViewModel : IReactiveObject, INavigableViewModel
    {
    }
}

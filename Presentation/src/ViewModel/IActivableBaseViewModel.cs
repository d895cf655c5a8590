using ReactiveUI;

namespace Presentation.ViewModel
{
    /// <summary>
    /// A view model that its view activates and deactivates.
    /// </summary>
    public interface IActivableBaseViewModel : IBaseViewModel, IActivatableViewModel
    {
        bool IsActivated { get; }
    }
}

/*
 * Navigation kept inside one component. It exposes a read-only observable stack of navigable view
 * models, an observer that accepts navigation events, and a command that clears the stack.
 */
namespace Presentation.ViewModel.Common.LocalNavigation
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reactive;

    using ApplicationService.Contract.Navigation;

    using ReactiveUI;

    public interface ILocalNavigationComponent
    {
        ReadOnlyObservableCollection<INavigableViewModel> NavigationStack { get; }

        IObserver<NavigationEvent> NavigationEventObserver { get; }

        ReactiveCommand<Unit, Unit> ClearNavigationStackCommand { get; }
    }
}

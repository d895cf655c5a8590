/*
 * Navigation contract driven by view models: it navigates, pushes or presents modally from either
 * an instance or a factory, pops the stack, and publishes navigation events.
 */
using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Navigation
{
    public interface INavigationService
    {
        /// <summary>
        /// Events arrive through an IObservable, so subscribers receive only the events raised
        /// after they subscribe, unless the implementation replays earlier ones.
        /// </summary>
        IObservable<NavigationEvent> NavigationEvents { get; }

        /// <summary>
        /// autoDisposeViewModel defaults to true on every navigate, push and present overload; pass
        /// false when the caller keeps using the view model afterwards.
        /// </summary>
        Task NavigateToAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel;

        /// <summary>
        /// Each operation has a twin that takes a Func&lt;TViewModel&gt; instead of a built
        /// instance.
        /// </summary>
        Task NavigateToAsync<TViewModel>(Func<TViewModel> viewModelFactory, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel;

        Task PushToNavigationStackAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel;

        Task PushToNavigationStackAsync<TViewModel>(Func<TViewModel> viewModelFactory, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel;

        Task PresentModalAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel;

        Task PresentModalAsync<TViewModel>(Func<TViewModel> viewModelFactory, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel;

        /// <summary>
        /// Pops the top entry; deferredViewModelDispose defaults to false.
        /// </summary>
        Task PopNavigationStackAsync(bool deferredViewModelDispose = false);

        /// <summary>
        /// An overload that names the view model to pop, with the same deferred-dispose option.
        /// </summary>
        Task PopNavigationStackAsync(INavigableViewModel viewModel, bool deferredViewModelDispose = false);
    }
}

using System;

namespace ApplicationService.Contract.Navigation
{
    /// <summary>
    /// Represents a navigation event in the application.
    /// </summary>
    public struct NavigationEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationEvent"/> structure.
        /// </summary>
        /// <param name="navigationAction">The navigation action.</param>
        /// <param name="weakNavigableViewModel">The weak reference to the navigable view-model.</param>
        public NavigationEvent(NavigationAction navigationAction, WeakReference<INavigableViewModel> weakNavigableViewModel)
        {
            // The view-model is held only weakly, so a navigation event does not keep it alive;
            // readers must check TryGetTarget, because the target can already be collected.
            NavigationAction = navigationAction;
            WeakNavigableViewModel = weakNavigableViewModel;
        }

        /// <summary>
        /// Gets the navigation action
        /// </summary>
        public NavigationAction NavigationAction { get; }

        /// <summary>
        /// A weak reference to the navigable view-model.
        /// </summary>
        public WeakReference<INavigableViewModel> WeakNavigableViewModel { get; }
    }
}

using System;
using System.Reactive.Linq;

namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// Provides the application lifecycle manager.
    /// </summary>
    public interface IApplicationLifecycleManager
    {
        /// <summary>
        /// Gets an observble which fires when a application state is changed.
        /// </summary>
        IObservable<ApplicationState> ApplicationState { get; }

        /// <summary>
        /// Gets the current application state.
        /// </summary>
        ApplicationState CurrentState { get; }
    }
}

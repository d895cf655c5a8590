using System;
using System.Threading.Tasks;

namespace Business.Contract.Daemon
{
    /// <summary>
    /// Background worker that can be started and stopped asynchronously and that announces each
    /// state change through StateUpdated.
    /// </summary>
    public interface IDaemon : IDisposable
    {
        /// <summary>
        /// Method to start the daemon.
        /// </summary>
        Task StartAsync();

        /// <summary>
        /// Method to stop the daemon.
        /// </summary>
        Task StopAsync();

        /// <summary>
        /// Getter to the daemon's current state.
        /// </summary>
        DaemonState CurrentState { get; }

        /// <summary>
        /// Event that is triggered when the state has changed.
        /// </summary>
        event System.EventHandler<DaemonState> StateUpdated;
    }
}

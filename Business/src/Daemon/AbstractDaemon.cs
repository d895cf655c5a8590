/*
 * Guards the start, stop and dispose calls of a background service with a small state machine.
 * Each public method switches on CurrentState, returns quietly if the daemon is already in the
 * target state, and throws for a state that forbids the call. Otherwise it logs, runs the subclass
 * hook and only then moves to the new state. Every state change goes through the CurrentState
 * setter, which raises StateUpdated.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Daemon;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Daemon
{
    /// <summary>
    /// Base lifecycle for background services: Ready, then Running and Stopped (which may
    /// repeat), then finally Disposed. Subclasses supply only the Internal steps.
    /// </summary>
    public abstract class AbstractDaemon : IDaemon
    {
        /// <summary>
        /// Written only through the CurrentState setter, so no state change can bypass
        /// StateUpdated.
        /// </summary>
        private DaemonState _daemonState;
        public DaemonState CurrentState
        {
            get => _daemonState;
            private set
            {
                // Assigning the value the daemon already holds raises no event.
                if (_daemonState == value)
                {
                    return;
                }
                _daemonState = value;
                // Raised after the field is updated, so handlers that read CurrentState see the
                // new value.
                StateUpdated?.Invoke(this, value);
            }
        }

        public event EventHandler<DaemonState> StateUpdated;

        protected ILogger Logger { get; }
        public AbstractDaemon(ILogger logger)
        {
            logger.AssertNotNull(nameof(logger));
            Logger = logger;
            // This runs before any subscriber can attach, so nobody ever receives the Ready
            // event.
            CurrentState = DaemonState.Ready;
        }

        public void Dispose()
        {
            // A state that matches no case leaves the method without doing anything.
            switch (CurrentState)
            {
                case DaemonState.Disposed: 
                    return;
                case DaemonState.Running: 
                    throw new DaemonStateConflictException("Daemon must be stopped before disposing it.");
                case DaemonState.Ready:
                case DaemonState.Stopped:
                    Logger.Debug($"Disposing daemon {GetType().Name}");
                    DisposeInternal();
                    // Set only after DisposeInternal returns; if the hook throws, the state stays
                    // Ready or Stopped and Dispose can be called again.
                    CurrentState = DaemonState.Disposed;
                    break;
            }
        }

        public async Task StartAsync()
        {
            switch (CurrentState)
            {
                case DaemonState.Running: 
                    return;
                case DaemonState.Disposed: 
                    throw new DaemonStateConflictException("Disposed daemon cannot be started.");
                case DaemonState.Ready:
                case DaemonState.Stopped:
                    Logger.Debug($"Starting daemon {GetType().Name}");
                    await StartAsyncInternal();
                    // Set only after the awaited hook completes, so a throwing StartAsyncInternal
                    // leaves the previous state in place and the call can be retried.
                    CurrentState = DaemonState.Running;
                    break;
            }
        }

        public async Task StopAsync()
        {
            switch (CurrentState)
            {
                case DaemonState.Stopped: 
                    return;
                case DaemonState.Disposed: 
                    throw new DaemonStateConflictException("Disposed daemon cannot be stopped.");
                case DaemonState.Ready: 
                    throw new DaemonStateConflictException("Cannot stop a daemon that has not been started.");
                case DaemonState.Running:
                    Logger.Debug($"Stopping daemon {GetType().Name}");
                    // If StopAsyncInternal throws, the daemon stays Running and so cannot be
                    // disposed.
                    await StopAsyncInternal();
                    CurrentState = DaemonState.Stopped;
                    break;
            }
        }

        protected abstract Task StartAsyncInternal();

        protected abstract Task StopAsyncInternal();

        protected abstract void DisposeInternal();

        /// <summary>
        /// Private, so code outside this class can catch it only as Exception.
        /// </summary>
        private class DaemonStateConflictException : Exception
        {
            public DaemonStateConflictException(string message) : base(message) { }
        }
    }
}

namespace Business.Contract.Daemon
{
    /// <summary>
    /// Lifecycle states of a background worker, as reported by IDaemon.CurrentState and
    /// StateUpdated.
    /// </summary>
    public enum DaemonState
    {
        /// <summary>
        /// Ready.
        /// </summary>
        Ready,
        /// <summary>
        /// Started.
        /// </summary>
        Running,
        /// <summary>
        /// Stopped.
        /// </summary>
        Stopped,
        /// <summary>
        /// Disposed.
        /// </summary>
        Disposed
    }
}

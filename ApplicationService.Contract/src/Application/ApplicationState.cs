namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// The state of the application.
    /// </summary>
    public enum ApplicationState
    {
        /// <summary>
        /// Unknown state.
        /// </summary>
        Unknown,

        /// <summary>
        /// The application is in foreground.
        /// </summary>
        Foreground,

        /// <summary>
        /// The application is in background.
        /// </summary>
        Background,

        /// <summary>
        /// The application was closed.
        /// </summary>
        Closed,

        /// <summary>
        /// The application was killed by the system.
        /// </summary>
        Killed
    }
}

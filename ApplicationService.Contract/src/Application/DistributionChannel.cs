namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// The distribution channel of the application.
    /// </summary>
    public enum DistributionChannel
    {
        /// <summary>
        /// Unknown channel.
        /// </summary>
        Unknown,

        /// <summary>
        /// The application is live.
        /// </summary>
        Production,

        /// <summary>
        /// The application is distributed in beta channel.
        /// </summary>
        Beta
    }
}

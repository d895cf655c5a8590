namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// Provides AppStore services.
    /// </summary>
    public interface IAppStoreService
    {
        /// <summary>
        /// Gets the current's app store name.
        /// </summary>
        string AppStoreName { get; }

        /// <summary>
        /// Gets the distribution channel of the current application.
        /// </summary>
        DistributionChannel DistributionChannel { get; }
    }
}

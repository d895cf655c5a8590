namespace TalreRen.RDrive.Synchronization.Contract.API
{
    /// <summary>
    /// API provider capable of creating REST API service.
    /// </summary>
    internal interface IAPIServiceFactory
    {
        /// <summary>
        /// Provides an REST API service.
        /// </summary>
        ///
        /// <typeparam name="TService">The type of service to be created.</typeparam>
        TService Create<TService>();
    }
}

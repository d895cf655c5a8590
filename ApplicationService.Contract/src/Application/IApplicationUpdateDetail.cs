using System.Threading.Tasks;

namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// Provides the update details for updating the application.
    /// </summary>
    public interface IApplicationUpdateDetail
    {
        /// <summary>
        /// Gets the version number of the application update.
        /// </summary>
        string ApplicationVersionNumber { get; }

        /// <summary>
        /// Updates the application.
        /// </summary>
        Task UpdateAppAsync();

        /// <summary>
        /// Logs the fact that the user has denied the update.
        /// </summary>
        Task DenyUpdateAsync();
    }
}

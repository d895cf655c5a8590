using System.Threading.Tasks;

namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// An Application updater.
    /// </summary>
    public interface IApplicationUpdaterService
    {
        /// <summary>
        /// Checks for new updates.
        /// </summary>
        /// <param name="applicationUpdateDetail">The details of the available update.</param>
        /// <returns>True if an update is available.</returns>
        Task<bool> CheckForUpdateAsync(out IApplicationUpdateDetail applicationUpdateDetail);
    }
}

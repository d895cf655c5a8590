using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// Interface for interacting with the device
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>
        /// Returns the bundle identifier.
        /// </summary>
        string ApplicationId { get; }

        /// <summary>
        /// Gets the application version number.
        /// </summary>
        string ApplicationVersion { get; }

        /// <summary>
        /// Gets the application build code.
        /// </summary>
        string ApplicationBuildCode { get; }

        /// <summary>
        /// Opens a webpage in the device's default browser
        /// </summary>
        /// <param name="url">The url to open.</param>
        /// <returns>True if succeeded.</returns>
        Task<bool> OpenUrlAsync(string url);
    }
}

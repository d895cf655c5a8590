using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Installation
{
    /// <summary>
    /// Represents an installation service.
    /// </summary>
    internal interface IInstallationService
    {
        /// <summary>
        /// Creates an installation for the given project and device.
        /// </summary>
        /// <param name="project">The Project.</param>
        /// <param name="deviceInfo">Provides device information.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        public Task<IInstallation> CreateInstallationAsync(IProject project, IDeviceInfo deviceInfo, CancellationToken? cancellationToken = default);
    }
}

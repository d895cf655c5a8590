using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Session
{
    /// <summary>
    /// Represents a synchronization session service.
    /// </summary>
    internal interface ISynchronizationSessionService
    {
        /// <summary>
        /// Creates a synchronization session. The session information are needed during the whole synchronization process. That's why they are provided inside <see cref="ISynchronizationConfiguration"/>.
        /// </summary>
        /// <param name="project">The Project.</param>
        /// <param name="installation">The installation.</param>
        /// <param name="clientMetaData">The client meta-data.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A synchronization session.</returns>
        Task<ISynchronizationSession> CreateSynchronizationSessionAsync(IProject project, IInstallation installation, IDictionary<string, object> clientMetaData = null, CancellationToken? cancellationToken = default);
    }
}

using System.Threading;
using System.Threading.Tasks;
using CoreWebApi.Sync;

namespace TalreRen.RDrive.Synchronization.Contract.Push
{
    /// <summary>
    /// Sends local changes and returns the server's result for them.
    /// </summary>
    internal interface IPushDataService
    {
        /// <summary>
        /// Executes the push data step.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="session">The synchronization session.</param>
        /// <param name="syncPushDTO">The synchronization content.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<SyncPushResultDTO> PushAsync(IProject project, ISynchronizationSession session, SyncPushDTO syncPushDTO, CancellationToken? cancellationToken = default);
    }
}

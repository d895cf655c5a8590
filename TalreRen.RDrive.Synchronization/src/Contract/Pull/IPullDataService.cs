using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Pull
{
    /// <summary>
    /// Downloads data in chunks and hands each chunk to the given processor while reporting
    /// download progress.
    /// </summary>
    internal interface IPullDataService
    {
        /// <summary>
        /// Executes the pull data step.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="session">The synchronization session.</param>
        /// <param name="progress">The data download progress.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task PullAsync(IProject project, ISynchronizationSession session, IPullDataConfiguration dataDownloadConfiguration, IProgress<DataDownloadProgress> progress, IPullDataChunkProcessor pullDataChunkProcessor, CancellationToken? cancellationToken = default);
    }
}

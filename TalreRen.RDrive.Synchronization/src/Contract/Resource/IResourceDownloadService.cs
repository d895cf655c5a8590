using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract.Exceptions.Resource;

namespace TalreRen.RDrive.Synchronization.Contract.Resource
{
    /// <summary>
    /// Service dedicated to handle resource downloads.
    /// </summary>
    internal interface IResourceDownloadService
    {
        /// <summary>
        /// Downloads the resources from the synchronization session.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="session">The synchronization session.</param>
        /// <param name="resourceDownloadConfiguration">The synchronization resource download configuration.</param>
        /// <param name="progress">The progress percentage. A range from 0 to 1. -1 if unknown.</param>
        /// <param name="resourceFilter">The resource types to download. Null if not filter should be applied.</param>
        /// <param name="cancellationToken">A Cancellation token.</param>
        Task<IEnumerable<IResource>> DownloadResourcesAsync(IProject project, ISynchronizationSession session, IResourceDownloadConfiguration resourceDownloadConfiguration, IProgress<ResourceDownloadTransferProgress> progress, IObserver<ResourceDownloadException> resourceDownloadExceptionObserver, IEnumerable<ResourceType> resourceFilter = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Gets the configuration to access special cloud storage - the resource sending.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="session">The synchronization session.</param>
        /// <param name="resourceFilter">The resource types to download. Null if not filter should be applied.</param>
        /// <param name="cancellationToken">A Cancellation token.</param>
        /// <returns>The download configuration.</returns>
        Task<IResourceDownloadConfiguration> GetResourceDownloadConfigAsync(IProject project, ISynchronizationSession session, IEnumerable<ResourceType> resourceFilter = null, CancellationToken? cancellationToken = null);
    }
}

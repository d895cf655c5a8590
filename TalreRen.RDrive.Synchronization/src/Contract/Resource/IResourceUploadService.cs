/*
 * Asks the storage configurations that apply when uploading a set of uploadable resources for a
 * project and synchronization session. Each returned IStorageConfiguration carries a provider name
 * and upload configurations, the input that IResourceUploader.UploadResourcesAsync expects. The
 * cancellation token is nullable and defaults to null.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Resource
{
    internal interface IResourceUploadService
    {
        /// <param name="cancellationToken">Cancellationtoken.</param>
        /// <param name="project">Project.</param>
        /// <param name="session">session.</param>
        /// <param name="resources">Resources.</param>
        /// <returns>A list of storage configuration.</returns>
        Task<IEnumerable<IStorageConfiguration>> GetResourceUploadConfigurationsAsync(IProject project, ISynchronizationSession session, IEnumerable<IUploadableResource> resources, CancellationToken? cancellationToken = null);
    }
}

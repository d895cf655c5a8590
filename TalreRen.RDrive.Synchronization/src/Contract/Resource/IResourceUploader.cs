using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Resource
{
    /// <summary>
    /// Upload service dedicated to upload the synchronization resources.
    /// </summary>
    internal interface IResourceUploader
    {
        /// <summary>
        /// Uploads synchronization's recordable resources.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="resources">List of resources to upload.</param>
        /// <param name="progress">The progress of the upload in byte.</param>
        /// <param name="cancellationToken">Cancellationtoken.</param>
        /// <returns>A list of the uploaded resources.</returns>
        Task<IEnumerable<IResourceUploadResult>> UploadResourcesAsync(IStorageConfiguration configuration, IEnumerable<IUploadableResource> resources, IProgress<long> progress, CancellationToken cancellationToken);
    }
}

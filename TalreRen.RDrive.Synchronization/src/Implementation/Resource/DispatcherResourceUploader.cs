/*
 * Routes an upload to the uploader registered under the storage configuration's provider name and
 * returns that uploader's task unchanged. Only the configuration is validated here; the other
 * arguments are left to the chosen uploader.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Resource;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Resource
{
    internal class DispatcherResourceUploader : IResourceUploader
    {
        private readonly IDictionary<string, IResourceUploader> _resourceUploaderRegistry;

        public DispatcherResourceUploader(IDictionary<string, IResourceUploader> resourceUploaderRegistry)
        {
            resourceUploaderRegistry.AssertNotNull(nameof(resourceUploaderRegistry));
            _resourceUploaderRegistry = resourceUploaderRegistry;
        }

        public Task<IEnumerable<IResourceUploadResult>> UploadResourcesAsync(IStorageConfiguration configuration, IEnumerable<IUploadableResource> resources, IProgress<long> progress, CancellationToken cancellationToken)
        {
            configuration.AssertNotNull(nameof(configuration));
            // Because this method is not async, a provider missing from the registry throws to the
            // caller directly instead of through the returned task.
            var resourceUploader = _resourceUploaderRegistry[configuration.Provider];
            return resourceUploader.UploadResourcesAsync(
                configuration,
                resources,
                progress,
                cancellationToken
            );
        }
    }
}

/*
 * Derives the synchronization library's settings from the project synchronization options and the
 * optional session options. It chooses which resource types to download according to the
 * synchronization mode. Through Try methods it supplies pull-chunk and resource-download settings,
 * returning false when it has none to give.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Service.Project.Synchronization;
using TalreRen.RDrive.Synchronization.Contract;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationRemoteDataManager : ISynchronizationRemoteDataManager
    {
        private readonly SynchronizationOptions _options;
        private readonly SynchronizationSessionOptions? _synchronizationSessionOptions;

        public SynchronizationRemoteDataManager(SynchronizationOptions options, SynchronizationSessionOptions? synchronizationSessionOptions)
        {
            _options = options;
            _synchronizationSessionOptions = synchronizationSessionOptions;
        }

        /// <summary>
        /// Offline keeps every resource on the device (no filter); basic online downloads the
        /// drawings only and full online none, the others being loaded when opened.
        /// </summary>
        public IEnumerable<ResourceType> GetResourceTypeFilter()
        {
            // Modes other than the two online ones reach the default branch and return null.
            switch (_options.SynchronizationMode)
            {
                case ProjectSynchronizationMode.BasicOnlineMode:
                    return new[] { ResourceType.DrawingImage };
                case ProjectSynchronizationMode.FullOnlineMode:
                    return Enumerable.Empty<ResourceType>();
                default:
                    return null;
            }
        }

        public bool TryGetPullDataConfig(out IPullDataConfiguration pullDataConfiguration)
        {
            // The null-conditional covers both missing session options and a missing chunk size;
            // in either case no configuration is returned.
            if (_synchronizationSessionOptions?.PullDataMaxChunkSize == null)
            {
                pullDataConfiguration = null;
                return false;
            }

            pullDataConfiguration = new PullDataConfiguration()
            {
                MaxChunkSize = _synchronizationSessionOptions?.PullDataMaxChunkSize,
            };
            return true;
        }

        public bool TryGetResourceDownloadConfig(out IResourceDownloadConfiguration resourceDownloadConfiguration)
        {
            // Only an explicit true gives false and no configuration. Null or false gives a
            // configuration with no page size and zero retries.
            if(_synchronizationSessionOptions?.UseResourceDownloadPaging == true)
            {
                resourceDownloadConfiguration = null;
                return false;
            }

            resourceDownloadConfiguration = new ResourceDownloadConfiguration()
            {
                PageSize = null,
                RetryCount = 0
            };
            return true;
        }

        /// <summary>
        /// Private data holders that callers see only through the library interfaces.
        /// </summary>
        private class ResourceDownloadConfiguration : IResourceDownloadConfiguration
        {
            public int? PageSize { get; set; }
            public int? RetryCount { get; set; }
        }

        private class PullDataConfiguration : IPullDataConfiguration
        {
            public int? MaxChunkSize { get; set; }
        }
    }
}

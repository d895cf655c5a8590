using System.Collections.Generic;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface ISynchronizationRemoteDataManager
    {
        /// <summary>
        /// Null, the default, applies no filter.
        /// </summary>
        IEnumerable<ResourceType> GetResourceTypeFilter() => null;

        /// <summary>
        /// A false result leaves pull chunking unset.
        /// </summary>
        bool TryGetPullDataConfig(out IPullDataConfiguration pullDataConfiguration);

        /// <summary>
        /// A false result leaves paging and retries unset.
        /// </summary>
        bool TryGetResourceDownloadConfig(out IResourceDownloadConfiguration resourceDownloadConfiguration);
    }
}

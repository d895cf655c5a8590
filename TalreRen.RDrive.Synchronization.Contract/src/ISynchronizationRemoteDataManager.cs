/*
 * Supplies the resource type filter and optional pull and download settings. Each Try method
 * returns false when it has no settings to give.
 */
using System.Collections.Generic;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface ISynchronizationRemoteDataManager
    {
        IEnumerable<ResourceType> GetResourceTypeFilter();

        bool TryGetPullDataConfig(out IPullDataConfiguration pullDataConfiguration);

        bool TryGetResourceDownloadConfig(out IResourceDownloadConfiguration resourceDownloadConfiguration);
    }
}

/*
 * Gathers local state to push: a SyncPushDTO of data, and the resources that can be uploaded.
 */
using CoreWebApi.Sync;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface ISynchronizationLocalDataCollector
    {
        Task<SyncPushDTO> CollectLocalDataAsync();
        Task<IEnumerable<IUploadableResource>> CollectLocalResourcesAsync();
    }
}

/*
 * Applies server responses locally: the push result, one pulled data chunk per call, and a batch
 * of downloaded resources.
 */
using CoreWebApi.Sync;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface ISynchronizationRemoteDataHandler
    {
        Task HandlePushDataResultAsync(SyncPushResultDTO result);
        Task HandlePullDataChunkAsync(SyncPullDTO pullData);
        Task HandlePullResourcesAsync(IEnumerable<IResource> resources);
    }
}

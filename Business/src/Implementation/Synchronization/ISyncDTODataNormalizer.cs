/*
 * Takes a sync pull DTO and asynchronously returns a normalized SyncPullDTO.
 */
using System.Threading.Tasks;
using CoreWebApi.Sync;

namespace Business.Implementation.Synchronization
{
    internal interface ISyncDTODataNormalizer
    {
        Task<SyncPullDTO> NormalizeAsync(
            SyncPullDTO syncPullDTO
        );
    }
}

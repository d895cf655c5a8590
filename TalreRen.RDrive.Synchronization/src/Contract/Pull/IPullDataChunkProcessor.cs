/*
 * Defines an asynchronous handler for one pulled SyncPullDTO chunk; the cancellation token is
 * nullable and optional.
 */
using System.Threading;
using System.Threading.Tasks;
using CoreWebApi.Sync;

namespace TalreRen.RDrive.Synchronization.Contract.Pull
{
    public interface IPullDataChunkProcessor
    {
        Task ProcessChunkAsync(SyncPullDTO syncPullDTO, CancellationToken? cancellationToken = default);
    }
}

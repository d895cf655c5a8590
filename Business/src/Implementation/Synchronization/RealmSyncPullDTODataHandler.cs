/*
 * Handles a pulled data chunk by splitting it into its upsert and remove parts and passing each to
 * its own handler with the same context. Minor errors come back as values rather than being
 * thrown, and the two handlers' errors are merged into one result.
 */
using Business.Contract.Exceptions.Synchronization;
using Business.Implementation.Synchronization.Context;
using Common.Extension;
using CoreWebApi.Sync;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Implementation.Synchronization
{
    internal class RealmSyncPullDTODataHandler : IRealmRemoteDataHandler<SyncPullDTO>
    {
        private readonly IRealmRemoteDataHandler<SyncPullUpsertDTO> _realmSyncPullUpsertDTODataHandler;
        private readonly IRealmRemoteDataHandler<SyncPullRemoveDTO> _realmSyncPullRemoveDTODataHandler;

        public RealmSyncPullDTODataHandler(IRealmRemoteDataHandler<SyncPullUpsertDTO> realmSyncPullUpsertDTODataHandler, IRealmRemoteDataHandler<SyncPullRemoveDTO> realmSyncPullRemoveDTODataHandler)
        {
            realmSyncPullUpsertDTODataHandler.AssertNotNull(nameof(realmSyncPullUpsertDTODataHandler));
            realmSyncPullRemoveDTODataHandler.AssertNotNull(nameof(realmSyncPullRemoveDTODataHandler));

            _realmSyncPullUpsertDTODataHandler = realmSyncPullUpsertDTODataHandler;
            _realmSyncPullRemoveDTODataHandler = realmSyncPullRemoveDTODataHandler;
        }

        public async Task<IEnumerable<SynchronizationMinorErrorException>> HandleAsync(IRealmSynchronizationContext context, SyncPullDTO data)
        {
            // Upserts are awaited to completion before removals start, so the remove handler only
            // runs after the upsert handler has finished.
            var errorsInUpsert = await _realmSyncPullUpsertDTODataHandler.HandleAsync(context, data.Upsert);
            var errorsInRemove = await _realmSyncPullRemoveDTODataHandler.HandleAsync(context, data.Remove);
            // Concat is lazy: the combined errors, upsert ones first, are produced only when the
            // caller enumerates the result.
            return errorsInUpsert.Concat(errorsInRemove);
        }
    }
}

/*
 * Wraps another remote-data handler and runs every pulled data chunk through a series of
 * normalizers before passing it on. Resource pulls and push results are forwarded untouched, so
 * only chunk data is ever rewritten.
 */
using Common.Extension;
using CoreWebApi.Sync;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;

namespace Business.Implementation.Synchronization
{
    internal class DataNormalizerSynchronizationRemoteDataHandlerDecorator : ISynchronizationRemoteDataHandler
    {
        private readonly ISynchronizationRemoteDataHandler _innerHandler;
        private readonly IReadOnlyList<ISyncDTODataNormalizer> _dataNormalizers;

        public DataNormalizerSynchronizationRemoteDataHandlerDecorator(ISynchronizationRemoteDataHandler innerHandler, IEnumerable<ISyncDTODataNormalizer> dataNormalizers)
        {
            innerHandler.AssertNotNull(nameof(innerHandler));
            dataNormalizers.AssertNotNull(nameof(dataNormalizers));

            _innerHandler = innerHandler;
            // The normalizers are copied into a new list once, so later changes to the source
            // sequence cannot alter the chain, and their order is kept.
            _dataNormalizers = dataNormalizers.ToList();
        }

        public async Task HandlePullDataChunkAsync(SyncPullDTO pullData)
        {
            foreach(var normalizer in _dataNormalizers)
            {
                // Each normalizer receives the previous one's output: with A then B, B sees A's
                // result and the inner handler sees B's, while an empty list passes the chunk
                // through unchanged.
                pullData = await normalizer.NormalizeAsync(pullData);
            }

            await _innerHandler.HandlePullDataChunkAsync(pullData);
        }

        public Task HandlePullResourcesAsync(IEnumerable<IResource> resources)
        {
            return _innerHandler.HandlePullResourcesAsync(resources);
        }

        public Task HandlePushDataResultAsync(SyncPushResultDTO result)
        {
            return _innerHandler.HandlePushDataResultAsync(result);
        }
    }
}

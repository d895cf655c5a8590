/*
 * A pipeline step that takes no input and produces the SyncPushDTO to push, by handing the work to
 * the local data collector held in the configuration.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CoreWebApi.Sync;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    internal class CollectLocalDataSynchronizationStep : BaseSynchronizationStep<Nothing, SyncPushDTO>
    {
        public override SynchronizationStep SynchronizationStep => SynchronizationStep.CollectLocalData;

        protected override Task<SyncPushDTO> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, Nothing input, CancellationToken cancellationToken)
        {
            ISynchronizationLocalDataCollector localDataCollector = configuration.SynchronizationLocalDataCollector;
            localDataCollector.AssertNotNull(nameof(localDataCollector));
            // Neither the progress reporter nor the token reaches the collector. Cancellation is
            // only checked by the base class after this task finishes.
            return localDataCollector.CollectLocalDataAsync();
        }
    }
}

/*
 * A pipeline step with no input that asks the configuration's local data collector for the
 * resources to upload and passes them on as the step's output.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    internal class CollectLocalResourcesSynchronizationStep : BaseSynchronizationStep<Nothing, IEnumerable<IUploadableResource>>
    {
        public override SynchronizationStep SynchronizationStep => SynchronizationStep.CollectLocalResources;

        protected override Task<IEnumerable<IUploadableResource>> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, Nothing input, CancellationToken cancellationToken)
        {
            ISynchronizationLocalDataCollector localDataCollector = configuration.SynchronizationLocalDataCollector;
            localDataCollector.AssertNotNull(nameof(localDataCollector));
            // The collector's task is returned as is, so its result and any fault become this
            // step's. No progress is reported here, and the token is not forwarded.
            return localDataCollector.CollectLocalResourcesAsync();
        }
    }
}

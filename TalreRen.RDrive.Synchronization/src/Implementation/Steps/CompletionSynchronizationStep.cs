/*
 * A pipeline step that tells the configured session manager that the given session is complete,
 * after checking the manager, and yields no value to a following step.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    internal class CompletionSynchronizationStep : BaseSynchronizationStep<ISynchronizationSession, Nothing>
    {
        public override SynchronizationStep SynchronizationStep => SynchronizationStep.Completion;

        protected override Task<Nothing> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, ISynchronizationSession input, CancellationToken cancellationToken)
        {
            ISynchronizationSessionManager synchronizationSessionManager = configuration.SynchronizationSessionManager;
            synchronizationSessionManager.AssertNotNull(nameof(synchronizationSessionManager));
            synchronizationSessionManager.OnSynchronizationSessionComplete(input);
            // The notification runs synchronously, so an already completed task is returned. The
            // base class still checks cancellation and reports completion afterwards.
            return Task.FromResult(Nothing.Default);
        }
    }
}

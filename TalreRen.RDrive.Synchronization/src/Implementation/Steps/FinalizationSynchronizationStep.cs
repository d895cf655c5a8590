/*
 * A pipeline step that passes the configured project and the current session to the finalizer.
 * Both the project and the finalizer are checked before anything runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    internal class FinalizationSynchronizationStep : BaseSynchronizationStep<ISynchronizationSession, Nothing>
    {
        public override SynchronizationStep SynchronizationStep => SynchronizationStep.Finalization;

        protected override async Task<Nothing> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, ISynchronizationSession input, CancellationToken cancellationToken)
        {
            IProject project = configuration.Project;
            ISynchronizationFinalizer finalizer = configuration.SynchronizationFinalizer;
            project.AssertNotNull(nameof(project));
            finalizer.AssertNotNull(nameof(finalizer));
            
            // A value with no number is reported while the finalizer runs, and 100.0 once it
            // returns. If finalizing throws, the 100.0 is never sent.
            stepProgress.Report(null);
            await finalizer.FinalizeAsync(project, input);
            stepProgress.Report(100.0);

            return Nothing.Default;
        }
    }
}

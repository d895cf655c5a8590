/*
 * A pipeline step that runs the configured initializer on the configured project, checking both
 * first, and passes nothing on to the next step.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    internal class InitializationSynchronizationStep : BaseSynchronizationStep<Nothing, Nothing>
    {
        public override SynchronizationStep SynchronizationStep => SynchronizationStep.Initialization;

        protected override async Task<Nothing> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, Nothing input, CancellationToken cancellationToken)
        {
            IProject project = configuration.Project;
            ISynchronizationInitializer initializer = configuration.SynchronizationInitializer;
            project.AssertNotNull(nameof(project));
            initializer.AssertNotNull(nameof(initializer));

            // No progress is reported during initialization. The token is not passed on, so only
            // the base class check after this call observes a cancellation.
            await initializer.InitializeAsync(project);

            return Nothing.Default;
        }
    }
}

/*
 * Sends the session's local changes to the server and hands the server's answer to the host's
 * remote data handler. The step input pairs the session with the SyncPushDTO payload. The handler
 * runs only after the push completes, and the data progress listener is told when pushing starts
 * and stops.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CoreWebApi.Sync;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Push;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;
using TalreRen.RDrive.Synchronization.Implementation.System;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    class PushLocalDataSynchronizationStep : BaseSynchronizationStep<(ISynchronizationSession, SyncPushDTO), Nothing>
    {
        private readonly IPushDataService _pushDataService;

        public PushLocalDataSynchronizationStep(IPushDataService pushDataService)
        {
            pushDataService.AssertNotNull(nameof(pushDataService));
            _pushDataService = pushDataService;
        }

        public override SynchronizationStep SynchronizationStep => SynchronizationStep.PushData;

        protected async override Task<Nothing> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, (ISynchronizationSession, SyncPushDTO) input, CancellationToken cancellationToken)
        {
            var project = configuration.Project;
            var remoteDataHandler = configuration.SynchronizationRemoteDataHandler;
            var synchronizationDataProgressListener = configuration.SynchronizationDataProgressListener;

            project.AssertNotNull(nameof(project));
            remoteDataHandler.AssertNotNull(nameof(remoteDataHandler));

            try
            {
                // The push reports no intermediate progress, so the step stays indeterminate for
                // its whole run.
                stepProgress.Report(null);
                synchronizationDataProgressListener.OnPushDataStarted();

                var pushResult = await _pushDataService.PushAsync(project, input.Item1, input.Item2, cancellationToken);

                // Not reached when the push throws or is cancelled, so the handler only ever sees
                // a completed push result.
                await remoteDataHandler.HandlePushDataResultAsync(pushResult);

            }
            finally
            {
                // Runs even when the start notification, the push or the handler throws.
                synchronizationDataProgressListener.OnPushDataStopped();
            }

            return Nothing.Default;
        }

    }
}

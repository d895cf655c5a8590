/*
 * Runs the pull-data step of a synchronization by downloading remote data for the session and
 * passing each downloaded chunk to the host's remote data handler. It takes the project, the
 * remote data manager, the handler and the data progress listener from the configuration. The pull
 * service reports chunk counts, which become a percentage for the step progress and are also
 * forwarded unchanged to the listener. The listener is told when pulling starts and when it stops.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CoreWebApi.Sync;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Pull;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;
using TalreRen.RDrive.Synchronization.Implementation.System;


namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    class PullAndProcessRemoteDataSynchronizationStep : BaseSynchronizationStep<ISynchronizationSession, Nothing>
    {
        private readonly IPullDataService _pullDataService;

        /// <summary>
        /// Lets the pull service hand each SyncPullDTO chunk to the configuration's remote data
        /// handler as the service delivers it.
        /// </summary>
        class RemoteDataHandlerAdapter : IPullDataChunkProcessor
        {
            private readonly ISynchronizationRemoteDataHandler _remoteDataHandler;
            public RemoteDataHandlerAdapter(ISynchronizationRemoteDataHandler remoteDataHandler)
            {
                _remoteDataHandler = remoteDataHandler;
            }

            public Task ProcessChunkAsync(SyncPullDTO syncPullDTO, CancellationToken? cancellationToken = default)
                => _remoteDataHandler.HandlePullDataChunkAsync(syncPullDTO);
        }

        public PullAndProcessRemoteDataSynchronizationStep(IPullDataService pullDataService)
        {
            pullDataService.AssertNotNull(nameof(pullDataService));
            _pullDataService = pullDataService;
        }

        public override SynchronizationStep SynchronizationStep => SynchronizationStep.PullData;

        protected async override Task<Nothing> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, ISynchronizationSession input, CancellationToken cancellationToken)
        {
            var project = configuration.Project;
            var remoteDataManager = configuration.SynchronizationRemoteDataManager;
            var remoteDataHandler = configuration.SynchronizationRemoteDataHandler;
            var synchronizationDataProgressListener = configuration.SynchronizationDataProgressListener;

            project.AssertNotNull(nameof(project));
            remoteDataManager.AssertNotNull(nameof(remoteDataManager));
            remoteDataHandler.AssertNotNull(nameof(remoteDataHandler));

            try
            {
                remoteDataManager.TryGetPullDataConfig(out var pullDataConfig);

                // Null marks the step progress as indeterminate until a usable chunk count
                // arrives.
                stepProgress.Report(null);
                synchronizationDataProgressListener.OnPullDataStarted();

                await _pullDataService.PullAsync(
                    project,
                    input,
                    pullDataConfig,
                    new LambdaProgress<DataDownloadProgress>(p =>
                     {
                         // A missing or zero expected count gives no usable ratio, so progress
                         // stays indeterminate, and the check keeps the division below from
                         // dividing by zero.
                         if (p.ExpectedChunkCount.HasValue && p.ExpectedChunkCount.Value > 0)
                         {
                             // For example, 3 processed of 12 expected gives 0.25, reported as 25.
                             // A processed count above the expected count is capped at 100, and 0
                             // processed reports null instead of 0.
                             double progress =
                                ((double)p.ProcessedChunkCount / p.ExpectedChunkCount.Value);

                             if (progress > 0)
                                 stepProgress.Report(Math.Min(100, progress * 100));
                             else
                                 stepProgress.Report(null);
                         }
                         else
                         {
                             stepProgress.Report(null);
                         }

                         synchronizationDataProgressListener.OnPullDataProgress(p);
                     }),
                    new RemoteDataHandlerAdapter(remoteDataHandler),
                    cancellationToken);
            }
            finally
            {
                // Runs after success, failure or cancellation of the pull, and also when the
                // config lookup or the start notification throws, since both sit inside the try.
                synchronizationDataProgressListener.OnPullDataStopped();
            }

            return Nothing.Default;
        }
    }
}

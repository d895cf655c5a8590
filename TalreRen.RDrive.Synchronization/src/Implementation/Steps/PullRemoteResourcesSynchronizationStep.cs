/*
 * Downloads the project's remote resources for a session and returns them as the step's result.
 * The resource type filter from the remote data manager drives both the server configuration
 * lookup and the download itself. The transfer listener is told when downloading starts and stops,
 * and per-page download errors go to the error listener. Progress combines finished resources with
 * the byte progress of the page in flight into one percentage.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Exceptions.Resource;
using TalreRen.RDrive.Synchronization.Contract.Resource;
using TalreRen.RDrive.Synchronization.Extension;
using TalreRen.RDrive.Synchronization.Implementation.System;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    class PullRemoteResourcesSynchronizationStep : BaseSynchronizationStep<ISynchronizationSession, IEnumerable<IResource>>
    {
        private readonly IResourceDownloadService _resourceDownloadService;

        public PullRemoteResourcesSynchronizationStep(IResourceDownloadService resourceDownloadService)
        {
            resourceDownloadService.AssertNotNull(nameof(resourceDownloadService));
            _resourceDownloadService = resourceDownloadService;
        }

        public override SynchronizationStep SynchronizationStep => SynchronizationStep.PullResources;

        /// <summary>
        /// Returns whatever DownloadResourcesAsync yields. The configuration lookup runs before the
        /// start notification, so a failure there reaches the caller with no start or stop call on
        /// the transfer listener.
        /// </summary>
        protected async override Task<IEnumerable<IResource>> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, ISynchronizationSession input, CancellationToken cancellationToken)
        {
            var project = configuration.Project;
            var synchronizationErrorListener = configuration.SynchronizationErrorListener;
            var remoteDataManager = configuration.SynchronizationRemoteDataManager;
            // Only the resource types of the filter are requested; a null filter requests every
            // type.
            var resourceTypes = remoteDataManager.GetResourceTypeFilter();

            project.AssertNotNull(nameof(project));
            synchronizationErrorListener.AssertNotNull(nameof(synchronizationErrorListener));

            // Without a configuration of the host, the server's own configuration is used.
            if (!remoteDataManager.TryGetResourceDownloadConfig(out var downloadConfig))
                downloadConfig = await _resourceDownloadService.GetResourceDownloadConfigAsync(project, input, resourceTypes, cancellationToken);
            var synchronizationResourceTransferProgressListener = configuration.SynchronizationResourceTransferProgressListener;

            stepProgress.Report(null);
            synchronizationResourceTransferProgressListener.OnPullResourcesDownloadStarted();

            try
            {
                return await _resourceDownloadService
                    .DownloadResourcesAsync(
                        project,
                        input,
                        downloadConfig,
                        new LambdaProgress<ResourceDownloadTransferProgress>(p =>
                        {
                            // TotalExpectedResourceCount is the divisor here. The lifted
                            // comparison with 0 is false when it is null, so its Value is only
                            // read when it holds a positive number. A null transferred count
                            // counts as zero.
                            if (p.ExpectedPageCount.HasValue && p.TotalExpectedResourceCount > 0)
                            {
                                double progress =
                                    ((double)p.TransferedResourceCount.GetValueOrDefault() / p.TotalExpectedResourceCount.Value);

                                if (p.CurrentPageProgress?.ExpectedTranferSize.HasValue == true)
                                {
                                    // Estimate progress of current page
                                    if (p.PageSize.HasValue)
                                    {
                                        // The share of the whole that one page represents: for
                                        // example, 200 expected resources with a page size of 20
                                        // gives 0.1.
                                        var progressPerPage = (double)p.PageSize.Value / p.TotalExpectedResourceCount.Value;

                                        // The fraction of the current page's bytes already sent.
                                        // With 300 of 1000 bytes this is 0.3, so 50 finished
                                        // resources (0.25) plus 0.1 × 0.3 gives 0.28, reported as
                                        // 28.
                                        var currentPageProgress = (double)p.CurrentPageProgress.Value.Transferred / (double)p.CurrentPageProgress.Value.ExpectedTranferSize.Value;

                                        progress += progressPerPage * currentPageProgress;
                                    }
                                }

                                // The sum can exceed 1, for instance when every resource already
                                // counts as transferred while a page fraction is still added, so
                                // the result is capped at 100. Zero progress is reported as null,
                                // meaning indeterminate.
                                if (progress > 0)
                                    stepProgress.Report(Math.Min(100, progress * 100));
                                else
                                    stepProgress.Report(null);
                            }
                            else
                            {
                                stepProgress.Report(null);
                            }

                            // The listener receives every raw progress value, including those that
                            // left the step progress indeterminate.
                            synchronizationResourceTransferProgressListener.OnPullResourcesDownloadProgress(p);
                        }),
                        // Failed page attempts are minor errors; the download fails only when a page
                        // runs out of retries.
                        Observer.Create<ResourceDownloadException>(synchronizationErrorListener.OnMinorError),
                        resourceTypes,
                        cancellationToken
                    );
            }
            finally
            {
                // Runs on success, failure and cancellation, so every OnPullResourcesDownloadStarted is
                // paired with a stop.
                synchronizationResourceTransferProgressListener.OnPullResourcesDownloadStopped();
            }
        }
    }
}

/*
 * Uploads local resources for a session and reports byte-level progress. The sizes of the input
 * resources are summed first, and a zero total ends the step early. Otherwise the upload service
 * produces storage configurations, which the uploader processes one after another. A shared
 * accumulator turns each pass's running byte counts into one overall total for the step progress
 * and the transfer listener. When uploading stops, the collected upload results go to the
 * listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Resource;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    class PushLocalResourcesSynchronizationStep : BaseSynchronizationStep<(ISynchronizationSession, IEnumerable<IUploadableResource>), Nothing>
    {
        readonly IResourceUploadService _resourceUploadService;
        readonly IResourceUploader _resourceUploader;

        public PushLocalResourcesSynchronizationStep(IResourceUploadService resourceUploadService, IResourceUploader resourceUploader)
        {
            resourceUploadService.AssertNotNull(nameof(resourceUploadService));
            resourceUploader.AssertNotNull(nameof(resourceUploader));

            _resourceUploadService = resourceUploadService;
            _resourceUploader = resourceUploader;
        }


        public override SynchronizationStep SynchronizationStep => SynchronizationStep.PushResources;

        protected async override Task<Nothing> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, (ISynchronizationSession, IEnumerable<IUploadableResource>) input, CancellationToken cancellationToken)
        {
            var project = configuration.Project;
            var synchronizationResourceTransferProgressListener = configuration.SynchronizationResourceTransferProgressListener;

            project.AssertNotNull(nameof(project));
            synchronizationResourceTransferProgressListener.AssertNotNull(nameof(synchronizationResourceTransferProgressListener));

            // Summed as ulong starting from 0. An empty sequence, or resources that all have
            // length 0, gives 0 and skips the rest, so no start or stop notification is sent.
            var totalUploadSize = input.Item2.Aggregate(0ul, (acc, r) => acc + r.Length);

            // if there is nothing to upload, return
            if (totalUploadSize == 0)
                return Nothing.Default;

            // compute upload configurations
            var storageConfigurations = await _resourceUploadService.GetResourceUploadConfigurationsAsync(project, input.Item1, input.Item2, cancellationToken);

            synchronizationResourceTransferProgressListener.OnPushResourcesUploadStarted();

            var resourceUploadResults = new List<IResourceUploadResult>();

            try
            {
                // One accumulator spans all configurations, so the reported total keeps rising
                // across passes instead of restarting with each pass.
                var progress = new ProgressAccumulatorAdapter(stepProgress, synchronizationResourceTransferProgressListener, (long)totalUploadSize);

                foreach (var config in storageConfigurations)
                {
                    // Resets the per-pass baseline, so the first value reported in a new pass is
                    // counted in full rather than as a difference from the previous pass's last
                    // value.
                    progress.Next();
                    // Each configuration receives the whole input list, and the results of every
                    // pass are gathered for the stop notification.
                    var uploadResults = await _resourceUploader.UploadResourcesAsync(config, input.Item2, progress, cancellationToken);
                    resourceUploadResults.AddRange(uploadResults);
                }

                return Nothing.Default;
            }
            finally
            {
                // Receives only the results gathered before a failure or cancellation, or an empty
                // list if the first upload fails.
                synchronizationResourceTransferProgressListener.OnPushResourcesUploadStopped(resourceUploadResults);
            }
        }

        /// <summary>
        /// Turns per-pass running byte counts into one cumulative total and a percentage of
        /// totalUploadSize.
        /// </summary>
        class ProgressAccumulatorAdapter : IProgress<long>
        {
            readonly IProgress<double?> _progress;
            readonly ISynchronizationResourceTransferProgressListener _synchronizationResourceTransferProgressListener;
            readonly long _totalUploadSize;

            /// <summary>
            /// Bytes counted so far across all passes.
            /// </summary>
            long _progressAccumulator;
            /// <summary>
            /// The last running value seen in the current pass; Next sets it back to 0.
            /// </summary>
            long _lastProgress;
            object _lock;

            public ProgressAccumulatorAdapter(IProgress<double?> progress, ISynchronizationResourceTransferProgressListener synchronizationResourceTransferProgressListener, long totalUploadSize)
            {
                _progress = progress;
                _synchronizationResourceTransferProgressListener = synchronizationResourceTransferProgressListener;
                _totalUploadSize = totalUploadSize;
                _lock = new object();
            }


            public void Report(long value)
            {
                var progress = 0.0;

                lock (_lock)
                {
                    // Example: a pass reports 100 and then 250 bytes, adding 100 and then 150.
                    // After Next, the following pass reports 50, which adds 50, so the total
                    // becomes 300.
                    var delta = value - _lastProgress;
                    _lastProgress = value;
                    _progressAccumulator += delta;
                }

                // Capped at 100, so a total that outgrows the summed size never reports more than
                // complete.
                progress = Math.Min(100, _progressAccumulator * 100.0 / _totalUploadSize);

                // The listener receives absolute byte counts, not the percentage.
                _synchronizationResourceTransferProgressListener.OnPushResourcesUploadProgress(new TransferProgress((ulong)_progressAccumulator, (ulong)_totalUploadSize));

                _progress.Report(progress);
            }

            public void Next()
            {
                _lastProgress = 0;
            }
        }
    }
}

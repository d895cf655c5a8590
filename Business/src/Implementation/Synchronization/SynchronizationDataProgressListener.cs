/*
 * Listens to the push and pull data phases of a synchronization, logging each transition. During a
 * pull it publishes a download progress report on the progress held by the context's
 * SynchronizationHandle. OnPullDataStarted attaches the report as the step's extra info,
 * OnPullDataProgress feeds download figures into it, and OnPullDataStopped ends its speed
 * measurement and drops it. Progress arriving while no report is held is ignored.
 */
using System;
using System.ComponentModel;
using Business.Contract.Service.Project.Synchronization;
using Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport;
using Business.Implementation.Synchronization.Context;
using Common.Contract.Logger;
using Common.Extension;
using Common.IO;
using Common.IO.BytesTransferSpeedCalculator;
using JetBrains.Annotations;
using TalreRen.RDrive.Synchronization.Contract;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationDataProgressListener : ISynchronizationDataProgressListener
    {
        [NotNull] private readonly ILogger _logger;
        [NotNull] private readonly IRealmSynchronizationContext _realmSynchronizationContext;

        /// <summary>
        /// Null outside a pull; set in OnPullDataStarted and cleared in OnPullDataStopped.
        /// </summary>
        private SynchronizationStepPullDataProgressReport _synchronizationStepPullDataProgressReport;

        public SynchronizationDataProgressListener(
            [NotNull] ILogger logger,
            [NotNull] IRealmSynchronizationContext realmSynchronizationContext)
        {
            _logger = logger.AssertNotNull(nameof(logger));
            _realmSynchronizationContext = realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));
        }

        public void OnPushDataStarted()
        {
            _logger.Debug("OnPushResourcesUploadStarted");
        }

        public void OnPushDataStopped()
        {
            _logger.Debug("OnPushDataStopped");
        }

        public void OnPullDataStarted()
        {
            _logger.Debug("OnPullResourcesDownloadStarted");

            SynchronizationProgress synchronizationProgress = _realmSynchronizationContext.SynchronizationHandle.SynchronizationProgressImpl;
            // When the extra info is not already such a report, the existing field is reused or a
            // new report is created and stored in both places. If it already is one, nothing is
            // assigned and the field is left as it was.
            if (!(synchronizationProgress.SynchronizationStepExtraInfo is SynchronizationStepPullDataProgressReport))
                synchronizationProgress.SynchronizationStepExtraInfo = _synchronizationStepPullDataProgressReport ?? (_synchronizationStepPullDataProgressReport = new SynchronizationStepPullDataProgressReport());
        }

        public void OnPullDataProgress(DataDownloadProgress dataDownloadProgress)
        {
            if (_synchronizationStepPullDataProgressReport is null)
                return;
            _synchronizationStepPullDataProgressReport.Report(dataDownloadProgress);
        }

        public void OnPullDataStopped()
        {
            _logger.Debug("OnPullDataStopped");
            // Finish ends the speed measurement started in the report's constructor. Clearing the
            // field makes later OnPullDataProgress calls return early, while the report stays
            // attached to the progress as extra info.
            _synchronizationStepPullDataProgressReport?.Stop();
            _synchronizationStepPullDataProgressReport = null;
        }

        /// <summary>
        /// Report object seen by progress observers: it keeps the last processed bytes, the chunk
        /// counts and the last BytesTransferStat taken from its BytesTransferProgressAdapter.
        /// </summary>
        private class SynchronizationStepPullDataProgressReport : IProgress<DataDownloadProgress>, IProgress<BytesTransferStat>, INotifyPropertyChanged, ISynchronizationStepPullDataProgressReport
        {
            private BytesTransferProgressAdapter _bytesTransferProgress;

            public SynchronizationStepPullDataProgressReport()
            {
                // The speed chain is a median over 10 samples, wrapped in a cache decorator,
                // wrapped in a decorator buffering for 100 ms. The adapter is given this object
                // and started at once, so timing begins when the report is created at pull start.
                _bytesTransferProgress = new BytesTransferProgressAdapter(this,
                    new BufferingBytesTransferSpeedCalculatorDecorator(TimeSpan.FromMilliseconds(100),
                        new CacheBytesTransferSpeedCalculatorDecorator(
                            new MedianBytesTransferSpeedCalculator(10))));
                _bytesTransferProgress.Start();
            }

            public BytesTransferStat BytesTransferStat { get; private set; }
            public ulong ProcessedBytes { get; private set; }
            public int ProcessedDataChunkCount { get; private set; }
            public int? TotalDataChunkCount { get; private set; }

            public void Report(DataDownloadProgress dataDownload)
            {
                ProcessedBytes = dataDownload.Processed;
                ProcessedDataChunkCount = (int) dataDownload.ProcessedChunkCount;
                TotalDataChunkCount = (int?) dataDownload.ExpectedChunkCount;

                // ExpectedLength is set before Report so the adapter works with the current
                // expected size. The adapter's latest stat is then copied into BytesTransferStat
                // through the overload below.
                _bytesTransferProgress.ExpectedLength = dataDownload.ExpectedTranferSize;
                _bytesTransferProgress.Report(dataDownload.Transferred);
                Report(_bytesTransferProgress.LastBytesTransferStat);
            }

            public void Report(BytesTransferStat bytesTransferStat)
            {
                BytesTransferStat = bytesTransferStat;
            }

            public void Stop()
            {
                _bytesTransferProgress.Finish();
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}

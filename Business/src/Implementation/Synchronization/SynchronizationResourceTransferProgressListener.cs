/*
 * Turns resource upload and download events from the synchronization library into progress reports
 * shown through the synchronization progress, and records storage IDs for uploaded resources. A
 * Started call installs a report object as the step's extra info, and Progress calls feed byte
 * counts into it. A Stopped call finishes the report's speed measurement and drops it, so the next
 * Started creates a new one. Upload and download each have their own report field and call
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport;
using Business.Implementation.Synchronization.Context;
using Common.Contract.Logger;
using Common.Extension;
using Common.IO;
using Common.IO.BytesTransferSpeedCalculator;
using Data.RealmDatabase.Extension;
using Data.RealmDatabase.Model.Resource;
using Newtonsoft.Json;
using PropertyChanged;
using TalreRen.RDrive.Synchronization.Contract;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationResourceTransferProgressListener : ISynchronizationResourceTransferProgressListener
    {
        private readonly ILogger _logger;
        private readonly IRealmSynchronizationContext _realmSynchronizationContext;
        /// <summary>
        /// Null outside an upload; Progress calls that arrive while it is null are ignored.
        /// </summary>
        private SynchronizationStepPushResourceProgressReport
            _synchronizationStepPushResourceProgressReport;

        private SynchronizationStepPullResourceArchiveProgressReport
            _synchronizationStepPullResourceArchiveProgressReport;

        public SynchronizationResourceTransferProgressListener(ILogger logger, IRealmSynchronizationContext realmSynchronizationContext)
        {
            logger.AssertNotNull(nameof(logger));
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));
            _logger = logger;
            _realmSynchronizationContext = realmSynchronizationContext;
        }

        public void OnPushResourcesUploadStarted()
        {
            _logger.Debug("OnPushResourcesUploadStarted");
            var syncProgress = _realmSynchronizationContext.SynchronizationHandle.SynchronizationProgressImpl;
            // An existing report in the field is reused, and the extra info is replaced only when
            // it does not already hold a push report.
            if (!(syncProgress.SynchronizationStepExtraInfo is SynchronizationStepPushResourceProgressReport))
            {
                if (_synchronizationStepPushResourceProgressReport == null)
                    _synchronizationStepPushResourceProgressReport = new SynchronizationStepPushResourceProgressReport();

                syncProgress.SynchronizationStepExtraInfo = _synchronizationStepPushResourceProgressReport;
            }
        }

        public void OnPushResourcesUploadProgress(TransferProgress transferProgress)
        {
            var syncProgress = _realmSynchronizationContext.SynchronizationHandle;
            if (_synchronizationStepPushResourceProgressReport == null)
                return;
            _synchronizationStepPushResourceProgressReport.Report(transferProgress);
        }

        public void OnPushResourcesUploadStopped(IEnumerable<IResourceUploadResult> results)
        {
            _logger.Debug("OnPushResourcesUploadStopped");
            // Runs on the Realm thread and blocks until it is done, so the storage IDs are written
            // before the report is stopped and before this method returns.
            _realmSynchronizationContext.ExecuteInRealmThreadAsync(realm =>
            {
                var resources = _realmSynchronizationContext.UnsyncedRealmEntities.Resources;
                // Keyed by Id to match upload results; ToDictionary throws if two unsynced
                // resources share an Id.
                var mapResources = resources.ToDictionary(r => r.Id);
                // Only successful uploads that received a storage ID update metadata; results for
                // resources not in the unsynced set are skipped.
                foreach (var resourceUploadResult in results.Where(r => r.UploadStatus == UploadStatus.Uploaded && !string.IsNullOrEmpty(r.StorageId)))
                {
                    if (mapResources.TryGetValue(resourceUploadResult.Resource.Id, out var resource))
                    {
                        // Meta holds a JSON object of string values; an empty value starts from an
                        // empty object. Remove before Add replaces any existing storageId while
                        // keeping the other keys, since Add alone throws on a duplicate key.
                        IDictionary<string, string> resourceMeta = JsonConvert.DeserializeObject<IDictionary<string, string>>(string.IsNullOrEmpty(resource.Meta) ? "{}" : resource.Meta);
                        resourceMeta.Remove("storageId");
                        resourceMeta.Add("storageId", resourceUploadResult.StorageId);
                        resource.Meta = JsonConvert.SerializeObject(resourceMeta);
                    }
                }
            }, true).GetAwaiter().GetResult();

            if (_synchronizationStepPushResourceProgressReport != null)
            {
                // Finishes the speed measurement. Clearing the field makes later Progress calls do
                // nothing and makes the next Started create a new report. The extra info keeps
                // pointing at the finished report until the progress handler clears it on a step
                // change.
                _synchronizationStepPushResourceProgressReport.Stop();
                _synchronizationStepPushResourceProgressReport = null;
            }
        }

        public void OnPullResourcesDownloadStarted()
        {
            _logger.Debug("OnPullResourcesDownloadStarted");
            var syncProgress = _realmSynchronizationContext.SynchronizationHandle.SynchronizationProgressImpl;
            // Same install rule as on the upload side, applied to the archive download report.
            if (!(syncProgress.SynchronizationStepExtraInfo is SynchronizationStepPullResourceArchiveProgressReport))
            {
                if (_synchronizationStepPullResourceArchiveProgressReport == null)
                    _synchronizationStepPullResourceArchiveProgressReport = new SynchronizationStepPullResourceArchiveProgressReport();

                syncProgress.SynchronizationStepExtraInfo = _synchronizationStepPullResourceArchiveProgressReport;
            }
        }

        public void OnPullResourcesDownloadProgress(ResourceDownloadTransferProgress transferProgress)
        {
            if (_synchronizationStepPullResourceArchiveProgressReport == null)
                return;

            _synchronizationStepPullResourceArchiveProgressReport.Report(transferProgress);
        }

        public void OnPullResourcesDownloadStopped()
        {
            _logger.Debug("OnPullResourcesDownloadStopped");
            // Mirrors the upload stop, without any metadata to write.
            if (_synchronizationStepPullResourceArchiveProgressReport != null)
            {
                _synchronizationStepPullResourceArchiveProgressReport.Stop();
                _synchronizationStepPullResourceArchiveProgressReport = null;
            }
        }


        /// <summary>
        /// Shared base for both transfer reports. It turns cumulative byte counts into a
        /// BytesTransferStat that observers read through the woven property-change notification.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        private abstract class BaseSynchronizationStepProgressReport : IProgress<TransferProgress>,
            IProgress<BytesTransferStat>
        {
            private BytesTransferProgressAdapter _bytesTransferProgress;

            protected BaseSynchronizationStepProgressReport()
            {
                // The speed calculator chain is a median calculator given 10, wrapped by a cache
                // and by a 100 ms buffering decorator. This object is passed in as the adapter's
                // progress sink. The adapter is started in the constructor, so timing begins when
                // the report is created at the Started event.
                _bytesTransferProgress = new BytesTransferProgressAdapter(
                    this, new BufferingBytesTransferSpeedCalculatorDecorator(TimeSpan.FromMilliseconds(100), new CacheBytesTransferSpeedCalculatorDecorator(new MedianBytesTransferSpeedCalculator(10))));
                _bytesTransferProgress.Start();
            }

            public BytesTransferStat BytesTransferStat { get; private set; }

            public void Report(TransferProgress transferProgress)
            {
                // The expected length is taken from each report, so a changed total is picked up.
                // The adapter's latest stat is then read back and published.
                _bytesTransferProgress.ExpectedLength = transferProgress.ExpectedTranferSize;
                _bytesTransferProgress.Report(transferProgress.Transferred);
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
        }

        [AddINotifyPropertyChangedInterface]
        private class SynchronizationStepPullResourceArchiveProgressReport:
            BaseSynchronizationStepProgressReport, ISynchronizationStepPullResourceArchiveProgressReport
        {

            public int? TransferredResourceCount { get; private set; }
            public int? TotalExpectedResourceCount { get; private set; }

            /// <summary>
            /// Resource counts are published on every report, while byte progress is forwarded only
            /// when the library supplies page-level transfer progress.
            /// </summary>
            public void Report(ResourceDownloadTransferProgress transferProgress)
            {
                TransferredResourceCount = transferProgress.TransferedResourceCount;
                TotalExpectedResourceCount = transferProgress.TotalExpectedResourceCount;
                if (transferProgress.TotalPagesTransferProgress.HasValue)
                {
                    base.Report(transferProgress.TotalPagesTransferProgress.Value);
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base; its distinct type is what the upload Started check looks for
        /// in the extra info.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        private class SynchronizationStepPushResourceProgressReport :
            BaseSynchronizationStepProgressReport, ISynchronizationStepPushResourceProgressReport
        {

        }
    }
}

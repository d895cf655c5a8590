/*
 * Holds the app's fixed timing intervals, timeouts, size limits and thresholds behind
 * IConstantProvider, so other code reads them from one place. Each property returns a new value on
 * every read, and nothing is stored or changed at run time.
 */
using System;
using System.Threading;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider
{
    public class ConstantProvider : IConstantProvider
    {
        /// <summary>
        /// Half a second, the same span as ItemHistoryThrottelingTimeSpan.
        /// </summary>
        public TimeSpan TextInputFilteringThrottleTimeSpan => TimeSpan.FromMilliseconds(500);

        public TimeSpan ToastMessageDisplayTime => TimeSpan.FromSeconds(5);
        public TimeSpan SnackbarMessageDisplayTime => TimeSpan.FromSeconds(5);

        public TimeSpan UnsyncedDataLocalNotificationDelay => TimeSpan.FromMinutes(10);

        public TimeSpan GeolocationTrackingCaptureInterval => TimeSpan.FromSeconds(3);
        public TimeSpan RequiredGeolocationCaptureTimeout => TimeSpan.FromSeconds(15);

        public TimeSpan CPUMonitoringProbingInterval => TimeSpan.FromSeconds(5);
        public TimeSpan MemoryMonitoringProbingInterval => TimeSpan.FromSeconds(30);
        public TimeSpan StorageMonitoringProbingInterval => TimeSpan.FromSeconds(30);
        public TimeSpan TempFileMonitoringProbingInterval => TimeSpan.FromSeconds(30);

        public TimeSpan ProjectConsistencyProbingInterval => TimeSpan.FromMinutes(1);
        public TimeSpan ProjectLastSynchronizationDateProbingInterval => TimeSpan.FromMinutes(1);
        public TimeSpan ProjectLastSynchronizationDateWarningThreshold => TimeSpan.FromHours(24);

        /// <summary>
        /// The plan viewer and form viewer autorecovery intervals are both five seconds.
        /// </summary>
        public TimeSpan PlanViewerRenderingExceptionAutorecoveryInterval => TimeSpan.FromSeconds(5);
        public TimeSpan PlanViewerTemporaryHighlightSessionTimeout => TimeSpan.FromSeconds(3);

        public TimeSpan FormViewerRenderingExceptionAutorecoveryInterval => TimeSpan.FromSeconds(5);
        public TimeSpan FormViewerInlineEditorTextBasedFieldThrottleTimeSpan => TimeSpan.FromSeconds(3);

        /// <summary>
        /// Form and issue history use the same fifteen-minute span.
        /// </summary>
        public TimeSpan FormHistoryAggregateTimeSpan => TimeSpan.FromMinutes(15);
        public TimeSpan IssueHistoryAggregateTimeSpan => TimeSpan.FromMinutes(15);
        public TimeSpan ItemHistoryThrottelingTimeSpan => TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Timeout.InfiniteTimeSpan is the framework value for no time limit, negative one
        /// millisecond. The two-minute data interval timeout below is the only finite limit in this
        /// pair.
        /// </summary>
        public TimeSpan HttpClientRequestTimeout => Timeout.InfiniteTimeSpan;
        public TimeSpan HttpClientDataIntervalTimeout => TimeSpan.FromMinutes(2);

        public TimeSpan ItemFieldComputationTimeout => TimeSpan.FromSeconds(30);

        /// <summary>
        /// 50,000,000 bytes is the decimal 50 MB, which is a little less than 50 MiB (52,428,800
        /// bytes).
        /// </summary>
        public long LinkedDocumentFileSizeLimit => 50000000; // approximation to 50MB
        public float NsfwPredictionConfidenceThreshold => 0.85F;

        public TimeSpan LinkedDocumentMaxVideoDuration => TimeSpan.FromSeconds(30);
        public int? LinkedDocumentMaxFileSelection => null;

        /// <summary>
        /// Both CPU thresholds are fractions of full use: 0.6 is 60 percent and 0.9 is 90 percent,
        /// so the warning level comes before the critical one.
        /// </summary>
        public double CPUUsageWarningThreshold => 0.6;
        public double CPUUsageCritialThreshold => 0.9;

        /// <summary>
        /// Free-space thresholds run the other way: warning at 500 MB left, critical at 100 MB
        /// left.
        /// </summary>
        public ulong StorageFreeSpaceMBWarningThreshold => 500;
        public ulong StorageFreeSpaceMBCritialThreshold => 100;

        /// <summary>
        /// Downsample targets run from 1024 up to 16384, and each quality tier lies in that range.
        /// The high-quality tier equals the maximum.
        /// </summary>
        public uint MinDrawingDownsampleImageTargetSize => 1024;
        public uint MaxDrawingDownsampleImageTargetSize => 16384;

        /// <summary>
        /// Each quality tier doubles the one before: 4096, 8192, then 16384.
        /// </summary>
        public uint LowQualityDrawingDownsampleImageTargetSize => 4096;
        public uint MediumQualityDrawingDownsampleImageTargetSize => 8192;
        public uint HighQualityDrawingDownsampleImageTargetSize => 16384;

        public ulong DrawingImageCacheSize => 20000000;
    }
}

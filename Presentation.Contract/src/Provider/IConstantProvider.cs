using System;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares constants used in the app.
    /// </summary>
    public interface IConstantProvider
    {
        /// <summary>
        /// <see cref="TimeSpan" /> used to throttle text input filtering.
        /// </summary>
        TimeSpan TextInputFilteringThrottleTimeSpan { get; }

        /// <summary>
        /// <see cref="TimeSpan" /> used to display toast messages.
        /// </summary>
        TimeSpan ToastMessageDisplayTime { get; }

        /// <summary>
        /// <see cref="TimeSpan" /> used to display snackbar messages.
        /// </summary>
        TimeSpan SnackbarMessageDisplayTime { get; }

        /// <summary>
        /// Gets the delay after which a timed local notification is created if unsynced items are found for the selected project.
        /// </summary>
        TimeSpan UnsyncedDataLocalNotificationDelay { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the time interval for automatic geolocation capture during geolocation tracking.
        /// </summary>
        TimeSpan GeolocationTrackingCaptureInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the timeout for required geolocation capture.
        /// </summary>
        TimeSpan RequiredGeolocationCaptureTimeout { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the probing interval for CPU usage.
        /// </summary>
        TimeSpan CPUMonitoringProbingInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the probing interval for memory usage.
        /// </summary>
        TimeSpan MemoryMonitoringProbingInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the probing interval for storage free space.
        /// </summary>
        TimeSpan StorageMonitoringProbingInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the probing interval for temporary files.
        /// </summary>
        TimeSpan TempFileMonitoringProbingInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the probing interval for project consistency.
        /// </summary>
        TimeSpan ProjectConsistencyProbingInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the probing interval for project last synchronization date.
        /// </summary>
        TimeSpan ProjectLastSynchronizationDateProbingInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to determine the threshold for displaying a warning message when a project has not been synchronized for specified time.
        /// </summary>
        TimeSpan ProjectLastSynchronizationDateWarningThreshold { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to autorecover from plan viewer rendering exceptions.
        /// </summary>
        TimeSpan PlanViewerRenderingExceptionAutorecoveryInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> which indicates the timeout for temporary highlight session in Quickmarks tab of plan viewer.
        /// </summary>
        TimeSpan PlanViewerTemporaryHighlightSessionTimeout { get; }

        /// <summary>
        ///  Gets the <see cref="TimeSpan" /> used to autorecover from form viewer rendering exceptions.
        /// </summary>
        TimeSpan FormViewerRenderingExceptionAutorecoveryInterval { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to throttle form viewer inline editor text-based field.
        /// </summary>
        TimeSpan FormViewerInlineEditorTextBasedFieldThrottleTimeSpan { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to determine the interval in which all form history events are aggregated in form history view ("Everything That Happened").
        /// </summary>
        TimeSpan FormHistoryAggregateTimeSpan { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to determine the interval in which all issue history events are aggregated in issue history view ("Everything That Happened").
        /// </summary>
        TimeSpan IssueHistoryAggregateTimeSpan { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to throttle calculation of item history(the case when two items are added/removed/edited fast one after another).
        /// </summary>
        TimeSpan ItemHistoryThrottelingTimeSpan { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to specify the timeout of end-to-end http request.
        /// </summary>
        TimeSpan HttpClientRequestTimeout { get; }

        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to specify the interval in which data are sent/received.
        /// </summary>
        TimeSpan HttpClientDataIntervalTimeout { get; }


        /// <summary>
        /// Gets the <see cref="TimeSpan" /> used to specify the default await time for computed item fields.
        /// </summary>
        TimeSpan ItemFieldComputationTimeout { get; }

        /// <summary>
        /// Gets the warning threshold expressed in percent for CPU usage monitoring.
        /// </summary>
        double CPUUsageWarningThreshold { get; }

        /// <summary>
        /// Gets the critical threshold expressed in percent for CPU usage monitoring.
        /// </summary>
        double CPUUsageCritialThreshold { get; }

        /// <summary>
        /// Gets the warning threshold expressed in megabytes for storage free space monitoring.
        /// </summary>
        ulong StorageFreeSpaceMBWarningThreshold { get; }

        /// <summary>
        /// Gets the critical threshold expressed in megabytes for storage free space monitoring.
        /// </summary>
        ulong StorageFreeSpaceMBCritialThreshold { get; }

        /// <summary>
        /// Gets the prediction confidence threshold for NSFW model.
        /// </summary>
        float NsfwPredictionConfidenceThreshold { get; }

        /// <summary>
        /// Gets file size limit for linked documents in bytes.
        /// </summary>
        long LinkedDocumentFileSizeLimit { get; }

        /// <summary>
        /// Gets maximum video duration for linked documents.
        /// </summary>
        TimeSpan LinkedDocumentMaxVideoDuration { get; }

        /// <summary>
        /// Gets maximum number of files selected for linked documents
        /// </summary>
        int? LinkedDocumentMaxFileSelection { get; }

        /// <summary>
        /// Gets the minimum downsample target size for uploaded images used in the context of item/document preview.
        /// </summary>
        uint MinDrawingDownsampleImageTargetSize { get; }
        /// <summary>
        /// Gets the maximum downsample target size for uploaded images used in the context of item/document preview.
        /// </summary>
        uint MaxDrawingDownsampleImageTargetSize { get; }

        /// <summary>
        /// Gets the low quality downsample target size for uploaded images used in the context of item/document preview.
        /// </summary>
        uint LowQualityDrawingDownsampleImageTargetSize { get; }

        /// <summary>
        /// Gets the medium quality downsample target size for uploaded images used in the context of item/document preview.
        /// </summary>
        uint MediumQualityDrawingDownsampleImageTargetSize { get; }

        /// <summary>
        /// Gets the high quality downsample target size for uploaded images used in the context of item/document preview.
        /// </summary>
        uint HighQualityDrawingDownsampleImageTargetSize { get; }

        /// <summary>
        /// Gets the maximum number of images that should be cached for uploaded images.
        /// </summary>
        ulong DrawingImageCacheSize { get; }
    }
}

/*
 * Progress of pulling data: byte transfer figures, bytes processed and data chunks processed.
 */
using Common.IO;

namespace Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport
{
    public interface ISynchronizationStepPullDataProgressReport : ISynchronizationStepBasicProgressReport
    {
        BytesTransferStat BytesTransferStat { get; }

        ulong ProcessedBytes { get; }

        int ProcessedDataChunkCount { get; }

        /// <summary>
        /// Nullable, unlike the processed count, so the total chunk count may be missing.
        /// </summary>
        int? TotalDataChunkCount { get; }
    }
}

/*
 * Immutable snapshot of pull-data progress that pairs transferred and processed byte counts with
 * the processed chunk count. It is the argument passed to OnPullDataProgress.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public readonly struct DataDownloadProgress
    {
        public DataDownloadProgress(ulong transferred, ulong? expectedTranferSize, ulong processed, ulong processedChunkCount, ulong? expectedChunkCount)
        {
            Transferred = transferred;
            ExpectedTranferSize = expectedTranferSize;
            Processed = processed;
            ProcessedChunkCount = processedChunkCount;
            ExpectedChunkCount = expectedChunkCount;
        }

        public ulong Transferred { get;  }

        /// <summary>
        /// Nullable, so a caller can leave the expected size out when it does not know it.
        /// </summary>
        public ulong? ExpectedTranferSize { get; }
        public ulong Processed { get; }
        public ulong ProcessedChunkCount { get; }
        public ulong? ExpectedChunkCount { get; }
    }
}

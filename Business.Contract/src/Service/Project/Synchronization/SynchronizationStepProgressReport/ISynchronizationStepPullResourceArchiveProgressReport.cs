/*
 * Progress of pulling the resource archive. Transferred and expected resource counts are both
 * nullable, and byte transfer figures come with them.
 */
using Common.IO;

namespace Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport
{
    public interface ISynchronizationStepPullResourceArchiveProgressReport : ISynchronizationStepBasicProgressReport
    {
        int? TransferredResourceCount { get; }

        int? TotalExpectedResourceCount { get; }

        BytesTransferStat BytesTransferStat { get; }
    }
}

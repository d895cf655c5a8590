/*
 * Progress of pushing resources. It adds only byte transfer figures to the base report.
 */
using Common.IO;

namespace Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport
{
    public interface ISynchronizationStepPushResourceProgressReport : ISynchronizationStepBasicProgressReport
    {
        BytesTransferStat BytesTransferStat { get; }
    }
}

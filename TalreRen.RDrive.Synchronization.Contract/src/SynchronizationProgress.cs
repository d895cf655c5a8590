/*
 * Mutable progress report for the configuration's IProgress. Because it is a struct, each report
 * carries a copy of the values, but the two step lists remain shared references.
 */
using System.Collections.Generic;

namespace TalreRen.RDrive.Synchronization.Contract
{
    public struct SynchronizationProgress
    {
        public IList<SynchronizationStep> CompletedSynchronizationSteps { get; set; }
        public IList<SynchronizationStep> RemainingSynchronizationSteps { get; set; }
        public SynchronizationStep CurrentSynchronizationStep { get; set; }
        public double? CurrentSynchronizationStepPercentageComplete { get; set; }
        public double? TotalPercentageComplete { get; set; }
    }
}

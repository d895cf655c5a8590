/*
 * Copies a SynchronizationProgress so that changing the copy's step lists leaves the source
 * unchanged.
 */
using System.Collections.Generic;
using TalreRen.RDrive.Synchronization.Contract;

namespace TalreRen.RDrive.Synchronization.Extension
{
    internal static class SynchronizationProgressExtensions
    {
        /// <summary>
        /// Deep clone the provided <see cref="SynchronizationProgress"/> instance.
        /// </summary>
        /// <param name="progress">The synchronization progress to be cloned.</param>
        public static SynchronizationProgress Clone(this SynchronizationProgress progress)
        {
            // Both step lists are copied into new List instances, so adding or removing steps on
            // either object does not affect the other, while the current step and the percentages
            // are assigned directly. A null progress, or a null step list on it, throws.
            return new SynchronizationProgress
            {
                CompletedSynchronizationSteps = new List<SynchronizationStep>(progress.CompletedSynchronizationSteps),
                RemainingSynchronizationSteps = new List<SynchronizationStep>(progress.RemainingSynchronizationSteps),
                CurrentSynchronizationStep = progress.CurrentSynchronizationStep,
                CurrentSynchronizationStepPercentageComplete = progress.CurrentSynchronizationStepPercentageComplete,
                TotalPercentageComplete = progress.TotalPercentageComplete
            };
        }
    }
}

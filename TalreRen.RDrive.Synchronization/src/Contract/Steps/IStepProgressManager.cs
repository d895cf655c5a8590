using System;
using TalreRen.RDrive.Synchronization.Contract;

namespace TalreRen.RDrive.Synchronization.Contract.Steps
{
    /// <summary>
    /// Manager in charge of providing IProgress during the synchronization steps.
    /// </summary>.
    internal interface IStepProgressManager : IProgress<double?>
    {
        /// <summary>
        /// Sets the current synchronization step.
        /// </summary>
        /// <param name="synchronizationStep">The synchronization step.</param>
        void SetStepType(SynchronizationStep synchronizationStep);

        /// <summary>
        /// Notifies that the current step is complete.
        /// </summary>
        void OnStepCompleted();
    }
}

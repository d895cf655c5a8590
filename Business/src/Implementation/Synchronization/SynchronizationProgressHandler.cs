/*
 * Adapts progress reports from the RDrive synchronization library into the business-level
 * SynchronizationProgress held by the context's synchronization handle. When a report's step
 * differs from the previous report's step, it is mapped to a business step, the tracked progress
 * advances and the step's extra info is cleared. Every report then copies both percentages across.
 * The last report is kept only to detect step changes.
 */
using System;
using Business.Contract.Service.Project.Synchronization;
using Business.Implementation.Synchronization.Context;
using Common.Extension;
using TalreRen.RDrive.Synchronization.Contract;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationProgressHandler : IProgress<TalreRen.RDrive.Synchronization.Contract.SynchronizationProgress>
    {
        private readonly IRealmSynchronizationContext _synchronizationContext;
        /// <summary>
        /// Null until the first report, which therefore always counts as a step change.
        /// </summary>
        private TalreRen.RDrive.Synchronization.Contract.SynchronizationProgress? _lastProgress;

        public SynchronizationProgressHandler(IRealmSynchronizationContext synchronizationContext)
        {
            synchronizationContext.AssertNotNull(nameof(synchronizationContext));
            _synchronizationContext = synchronizationContext;
        }

        public void Report(TalreRen.RDrive.Synchronization.Contract.SynchronizationProgress value)
        {
            var synchronisationHandle = _synchronizationContext.SynchronizationHandle;
            var syncProgress = synchronisationHandle.SynchronizationProgressImpl;

            // Several library steps map to one business step. After CollectLocalResources, a
            // PushResources report still counts as a change and maps again to UploadResources, so
            // MoveToNextStep returns early, but the extra info is still reset.
            if (!_lastProgress.HasValue ||
                _lastProgress.Value.CurrentSynchronizationStep != value.CurrentSynchronizationStep)
            {
                var syncStepType = From(value.CurrentSynchronizationStep);
                // Unmapped library steps give None and leave the tracked step where it is. A
                // mapped step that is neither current nor still remaining makes MoveToNextStep
                // throw, and the percentages of that report are then not copied.
                if (syncStepType != Business.Contract.Service.Project.Synchronization.SynchronizationStepType.None)
                {
                    syncProgress.MoveToNextStep(syncStepType);
                }

                // Cleared so a transfer report from the earlier step is not shown against the new
                // one; the resource transfer listener sets its own report when a transfer starts.
                syncProgress.SynchronizationStepExtraInfo = null;
            }

            // Copied on every report, including the first report of a new step, after the step has
            // moved.
            syncProgress.TotalPercentageComplete = value.TotalPercentageComplete;
            syncProgress.CurrentSynchronizationStepPercentageComplete =  value.CurrentSynchronizationStepPercentageComplete;
            _lastProgress = value;
        }

        private Business.Contract.Service.Project.Synchronization.SynchronizationStepType From(TalreRen.RDrive.Synchronization.Contract.SynchronizationStep synchronizationStep)
        {
            // The mapping is many-to-one. Collection and push phases fold into the upload steps,
            // and Completion and Finalization both report as DataProjection. Any other value
            // yields None.
            switch (synchronizationStep)
            {
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.Initialization:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.Initialization;
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.SessionInitialization:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.SessionInitialization;
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.CollectLocalResources:
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.PushResources:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.UploadResources;
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.CollectLocalData:
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.PushData:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.UploadData;
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.PullData:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.DownloadData;
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.PullResources:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.DownloadResource;
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.ProcessRemoteResources:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.ExtractResource;
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.Completion:
                case TalreRen.RDrive.Synchronization.Contract.SynchronizationStep.Finalization:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.DataProjection;
                default:
                    return Business.Contract.Service.Project.Synchronization.SynchronizationStepType.None;
            }
        }
    }
}

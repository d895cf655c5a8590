/*
 * Names the stages a synchronization can report. Unknown is zero, so it is the current step of a
 * default SynchronizationProgress.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public enum SynchronizationStep
    {
        Unknown,


        Initialization,

        SessionInitialization,

        CollectLocalResources,

        PushResources,

        CollectLocalData,

        PushData,

        PullData,

        PullResources,

        ProcessRemoteResources,

        Completion,

        Finalization,

        PushOpenedProjectEntities,

        StagingPushData,

        StagingPullResources,

        PushCommit,

        PullCommit
    }
}

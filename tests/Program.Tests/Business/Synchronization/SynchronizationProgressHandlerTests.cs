/*
 * Feeds a SynchronizationProgressHandler a sequence of steps and checks what it records on the
 * handle's progress. Create builds a handle for a fake project with no-op callbacks, and a fake
 * context that returns that handle. The handler's updates can then be read back from the same
 * handle.
 */
using System.Threading.Tasks;
using IProject = Business.Contract.Model.Project.IProject;
using Business.Contract.Service.Project.Synchronization;
using Business.Implementation.Synchronization;
using Business.Implementation.Synchronization.Context;
using Business.Service.Project.Synchronization;
using Program.Tests.Business.Contract;
using TalreRen.RDrive.Synchronization.Contract;
using Xunit;

namespace Program.Tests.Business.Synchronization
{
    public class SynchronizationProgressHandlerTests
    {
        private static (SynchronizationHandle, SynchronizationProgressHandler) Create()
        {
            var handle = new SynchronizationHandle(Fake.Of<IProject>(), () => Task.CompletedTask, () => Task.CompletedTask);
            return (handle, new SynchronizationProgressHandler(Fake.Of<IRealmSynchronizationContext>((nameof(IRealmSynchronizationContext.SynchronizationHandle), handle))));
        }

        private static void Report(SynchronizationProgressHandler handler, SynchronizationStep step)
            => handler.Report(new TalreRen.RDrive.Synchronization.Contract.SynchronizationProgress { CurrentSynchronizationStep = step, TotalPercentageComplete = 0.5 });

        [Fact]
        public void The_steps_of_a_synchronization_run_advance_the_progress_in_order()
        {
            var (handle, handler) = Create();
            var progress = handle.SynchronizationProgress;

            // The order DataSynchronizationService runs its chain in.
            foreach (var step in new[] { SynchronizationStep.Initialization, SynchronizationStep.SessionInitialization, SynchronizationStep.CollectLocalResources,
                         SynchronizationStep.PushResources, SynchronizationStep.CollectLocalData, SynchronizationStep.PushData, SynchronizationStep.PullData,
                         SynchronizationStep.PullResources, SynchronizationStep.ProcessRemoteResources, SynchronizationStep.Completion, SynchronizationStep.Finalization })
                Report(handler, step);

            // The reported steps and the recorded types are different enums. After eleven reports
            // the current type is DataProjection and eight types are completed. CreateBackup
            // appears among them, though no step of that name was reported.
            Assert.Equal(SynchronizationStepType.DataProjection, progress.CurrentSynchronizationStep);
            Assert.Equal(0.5, progress.TotalPercentageComplete);
            Assert.Equal(new[] { SynchronizationStepType.Initialization, SynchronizationStepType.CreateBackup, SynchronizationStepType.SessionInitialization,
                SynchronizationStepType.UploadResources, SynchronizationStepType.UploadData, SynchronizationStepType.DownloadData,
                SynchronizationStepType.DownloadResource, SynchronizationStepType.ExtractResource }, progress.CompletedSynchronizationSteps);
        }

        [Fact]
        public void Going_back_to_a_completed_step_is_refused()
        {
            var (_, handler) = Create();
            // PullData comes after PushData in the run order, so reporting PushData next is a step
            // backwards.
            Report(handler, SynchronizationStep.PullData);

            Assert.ThrowsAny<System.Exception>(() => Report(handler, SynchronizationStep.PushData));
        }
    }
}

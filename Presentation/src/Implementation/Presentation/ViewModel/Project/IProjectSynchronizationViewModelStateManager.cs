/*
 * Maps a synchronization handle to the mutable view-model state kept for that synchronization.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Project
{
    using global::Business.Contract.Service.Project.Synchronization;

    public interface IProjectSynchronizationViewModelStateManager
    {
        ProjectSynchronizationViewModelMutableState GetMutableState(ISynchronizationHandle synchronizationHandle);
    }
}

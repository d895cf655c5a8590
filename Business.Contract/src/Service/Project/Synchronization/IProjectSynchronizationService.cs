#if DEBUG
#endif

using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Model.Project;

namespace Business.Contract.Service.Project.Synchronization
{
    public interface IProjectSynchronizationService
    {
        Task<ISynchronizationHandle> BeginSynchronizeProjectAsync(
            IProject project, SynchronizationOptions options,
                SynchronizationSessionOptions? synchronizationSessionOptions = null,
                CancellationToken? cancellationToken = null);

        bool IsProjectSynchronizing(IProject project);

        ISynchronizationHandle GetRunningSynchronizationHandle(IProject project);

        Task<SynchronizationOptions?> GetProjectSynchronizationOptionsAsync(IProject project);
    }
}

using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Project
{
    /// <summary>
    /// This interface declares methods for project synchronization options.
    /// </summary>
    public interface IProjectSynchronizationOptionsService
    {
        /// <summary>
        /// Gets the project synchronization options asynchronously.
        /// </summary>
        /// <param name="project">Project to get the synchronization options for. Comes in handy for checking conditions and get the correct options.</param>
        /// <returns>Project search options</returns>
        Task<SynchronizationOptions> GetProjectSynchronizationOptionsAsync(IProject project);
    }
}

using Business.Contract.Model.Project;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Project
{
    /// <summary>
    /// This interface declares methods for project synchronization.
    /// </summary>
    public interface IProjectSynchronizationCompatibilityService
    {
        /// <summary>
        /// Checks for project synchronization compability.
        /// </summary>
        /// <param name="project">Project to be checked for synchronization compability</param>
        /// <returns><see cref="Task" /> asynchronously representing boolean value indicating whether the project is compatible for synchronization or not.
        /// <list type="bullet">
        /// <item>
        /// <description><see langword="true" />: project is compatible for synchronization</description>
        /// </item>
        /// <item>
        /// <description><see langword="false" />: project is incompatible for synchronization</description>
        /// </item>
        /// </list></returns>
        Task<bool> CheckProjectSynchronizationCompatibilityAsync(IProject project);
    }
}

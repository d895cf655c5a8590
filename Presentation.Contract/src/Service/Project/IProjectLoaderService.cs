using Business.Contract.Model.Project;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Project
{
    /// <summary>
    /// This interface declares methods for accessing project loading related actions.
    /// </summary>
    public interface IProjectLoaderService
    {
        /// <summary>
        /// Loads a project asynchronously.
        /// </summary>
        /// <param name="project">Project to be loaded</param>
        Task LoadProjectAsync(IProject project);
    }
}

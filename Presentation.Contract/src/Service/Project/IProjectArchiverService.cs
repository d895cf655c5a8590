using System.Threading.Tasks;
using Business.Contract.Model.Project;
using System.Collections.ObjectModel;

namespace Presentation.Contract.Service.Project
{
    /// <summary>
    /// This interface declares methods for project archiver service.
    /// </summary>
    public interface IProjectArchiverService
    {
        /// <summary>
        /// Gets the projects being archived.
        /// </summary>
        ReadOnlyObservableCollection<IProject> ProjectsBeingArchived { get; }

        /// <summary>
        /// Archives the project asynchronously.
        /// </summary>
        /// <param name="project">Project</param>
        Task ArchiveProjectAsync(IProject project);
    }
}

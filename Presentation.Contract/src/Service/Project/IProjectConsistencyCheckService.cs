using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Project
{
	/// <summary>
	/// This interface declares methods for project consistency check service.
	/// </summary>
    public interface IProjectConsistencyCheckService
    {
        /// <summary>
        /// Checks the project for consistency and informs the user about it(shows modal pop-up).
        /// </summary>
        /// <param name="user">Logged in user</param>
        /// <param name="project">Project to be checked for consistency and informed about</param>
        Task CheckForProjectConsistencyAsync(IUser user, IProject project);
    }
}

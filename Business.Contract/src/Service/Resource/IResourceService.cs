/*
 * Tests, opens and deletes single resources described by IResourceDescription. It also clears
 * whole sets of resources scoped to a project and user, a user, or the app.
 */
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Resource
{
    public interface IResourceService
    {
        bool Exists(IResourceDescription resourceDescription);

        /// <summary>
        /// Read is the default access. Pass AccessMode.Write to open a stream for writing.
        /// </summary>
        Task<Stream> GetResourceStreamAsync(IResourceDescription resourceDescription, AccessMode accessMode = AccessMode.Read);

        Task<bool> DeleteResourceAsync(IResourceDescription resourceDescription);

        /// <summary>
        /// Synchronous counterpart of DeleteProjectScopeResourcesAsync below, with the same user
        /// and project scope.
        /// </summary>
        void DeleteProjectScopeResources(IUser user, IProject project);

        Task DeleteProjectScopeResourcesAsync(IUser user, IProject project);

        Task DeleteUserScopeResourcesAsync(IUser user);

        Task DeleteAppScopeResourcesAsync();
    }
}

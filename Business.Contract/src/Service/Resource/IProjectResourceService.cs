/*
 * Lists every resource of one project for one user, asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Resource
{
    public interface IProjectResourceService
    {
        Task<IEnumerable<IResource>> GetAllProjectResourcesAsync(IUser user, IProject project);
    }
}

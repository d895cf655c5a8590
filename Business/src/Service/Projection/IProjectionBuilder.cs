/*
 * Regenerates the projection of a project for a user, asynchronously.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Service.Projection
{
    internal interface IProjectionBuilder
    {
        Task RegenerateProjectProjectionAsync(IUser user, IProject project);
    }
}

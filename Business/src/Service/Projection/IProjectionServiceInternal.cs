/*
 * Extends the projection service with asynchronous regeneration of a project's projections for a
 * user, taking the projection initiator as an argument.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Projection;

namespace Business.Service.Projection
{
    internal interface IProjectionServiceInternal : IProjectionService
    {
        Task RegenerateProjectProjectionsAsync(
            IUser user,
            IProject project,
            ProjectionInitiator projectionInitiator
        );
    }
}

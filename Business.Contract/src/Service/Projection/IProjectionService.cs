/*
 * Streams projection status wrappers and regenerates the projections of one project for one user.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Projection
{
    public interface IProjectionService
    {
        IObservable<ProjectionStatusWrapper> ObserveProjectionStatus();

        Task RegenerateProjectProjectionsAsync(IUser user, IProject project);
    }
}

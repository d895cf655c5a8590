/*
 * Bundles what a synchronization run works on: the user, the project and the run's synchronization
 * handle, plus a method that returns the project context.
 */
using Business.Context.Project;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Service.Project.Synchronization;

namespace Business.Implementation.Synchronization.Context
{
    internal interface ISynchronizationContext
    {
        IUser                 User                { get; }
        IProject              Project             { get; }
        SynchronizationHandle SynchronizationHandle    { get; }

        IProjectContext       GetProjectContext();
    }
}

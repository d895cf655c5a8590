/*
 * Aggregate of a project with its local data status and participation status. IProjectService
 * observes it.
 */
using EntitySynchronizer.Contract.Entity;

namespace Business.Contract.Service.Project
{
    public interface IProjectStatusAggregate : IAggregate<Model.Project.IProject>
    {
        Model.Project.IProject Project { get; }

        ProjectLocalDataStatus LocalDataStatus { get; }

        ProjectParticipationStatus ParticipationStatus { get; }
    }
}

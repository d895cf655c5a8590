/*
 * Regenerates the project's projections for the context's user and project through the internal
 * projection service, and marks the regeneration as started by project synchronization.
 */
namespace Business.Implementation.Synchronization.FinalizerAction
{
    using Business.Contract.Service.Projection;
    using Business.Service.Projection;
    using Common.Contract.Logger;
    using Common.Extension;
    using System.Threading.Tasks;

    internal class ProjectionGeneratorFinalizerAction : BaseFinalizerAction
    {
        private readonly IProjectionServiceInternal _projectionService;

        public ProjectionGeneratorFinalizerAction(
            ILogger logger,
            IProjectionServiceInternal projectionService)
            : base(logger)
        {
            projectionService.AssertNotNull(nameof(projectionService));

            _projectionService = projectionService;
        }

        public override Task ExecuteInternalAsync(Context.IRealmSynchronizationContext realmSynchronizationContext)
        {
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));

            Contract.Model.User.IUser user = realmSynchronizationContext.User;
            Contract.Model.Project.IProject project = realmSynchronizationContext.Project;

            // The returned task is awaited by the base class, so the timing log spans the entire
            // regeneration.
            return _projectionService.RegenerateProjectProjectionsAsync(
                user,
                project,
                ProjectionInitiator.ProjectSynchronization);
        }
    }
}

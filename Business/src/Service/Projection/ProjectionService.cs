/*
 * Regenerates every projection of a project by running all injected projection builders at once,
 * and publishes the progress as status events. Each regeneration emits InProgress first, then Done
 * once all builders finish, or Failed if any of them throws. Callers watch these events through
 * ObserveProjectionStatus, which exposes the subject without letting them push values into it.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Projection;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Service.Projection
{
    internal class ProjectionService : IProjectionService, IProjectionServiceInternal
    {
        private readonly ILogger _logger;
        private readonly System.Collections.Generic.IEnumerable<IProjectionBuilder> _projectionBuilders;
        private readonly ISubject<ProjectionStatusWrapper> _projectionStatusSubject;

        /// <summary>
        /// Instantiates the projection service.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="projectionBuilders"></param>
        public ProjectionService(ILogger logger, System.Collections.Generic.IEnumerable<IProjectionBuilder> projectionBuilders)
        {
            logger.AssertNotNull(nameof(logger));
            projectionBuilders.AssertNotNull(nameof(projectionBuilders));

            _logger = logger;
            // Copying to a list fixes the builder set once, so later regenerations do not
            // re-enumerate the injected sequence.
            _projectionBuilders = projectionBuilders.ToList();
            // A plain Subject keeps no history, so subscribers see only events raised after they
            // subscribe.
            _projectionStatusSubject = new Subject<ProjectionStatusWrapper>();
        }

        /// <summary>
        /// Observes the projection status as they are updated.
        /// </summary>
        /// <returns></returns>
        public IObservable<ProjectionStatusWrapper> ObserveProjectionStatus()
        {
            return _projectionStatusSubject.AsObservable();
        }

        /// <summary>
        /// Regenerate all projections for the given project.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        public Task RegenerateProjectProjectionsAsync(IUser user, IProject project)
        {
            // The short overload marks the run as an explicit request.
            return RegenerateProjectProjectionsAsync(user, project, ProjectionInitiator.ExplicitRequest);
        }

        /// <summary>
        /// Regenerate all projections for the given project.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        public async Task RegenerateProjectProjectionsAsync(IUser user, IProject project, ProjectionInitiator projectionInitiator)
        {
            try
            {
                _projectionStatusSubject.OnNext(new ProjectionStatusWrapper(user, project, ProjectionStatus.InProgress, projectionInitiator));

                // The timing scope closes only after the awaited builders complete, so the logged
                // time covers all of them together.
                using (_logger.Time($"Regenerating projections for user {user.Id}, project {project.Id}"))
                    await Task.WhenAll(_projectionBuilders.Select(b => b.RegenerateProjectProjectionAsync(user, project)));

                _projectionStatusSubject.OnNext(new ProjectionStatusWrapper(user, project, ProjectionStatus.Done, projectionInitiator));
            }
            catch (Exception ex)
            {
                // Failed is published before the exception leaves the method, so observers learn
                // of the failure even if the caller does not handle it.
                _projectionStatusSubject.OnNext(new ProjectionStatusWrapper(user, project, ProjectionStatus.Failed, projectionInitiator));
                throw ex;
            }
        }
    }
}

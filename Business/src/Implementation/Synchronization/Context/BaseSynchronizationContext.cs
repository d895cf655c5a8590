/*
 * Holds the user and project a synchronization runs for, each checked with AssertNotNull at
 * construction, and resolves the project context from the provider on demand; subclasses supply
 * the SynchronizationHandle that ends the run.
 */
using Business.Context.Project;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Service.Project.Synchronization;
using Common.Extension;

namespace Business.Implementation.Synchronization.Context
{
    internal abstract class BaseSynchronizationContext : ISynchronizationContext
    {
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IUser _user;
        private readonly IProject _project;

        protected BaseSynchronizationContext(IProjectContextProvider projectContextProvider, IUser user, IProject project)
        {
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            user.AssertNotNull(nameof(user));
            project.AssertNotNull(nameof(project));

            _projectContextProvider = projectContextProvider;
            _user = user;
            _project = project;
        }

        public IUser User => _user;

        public IProject Project => _project;

        /// <summary>
        /// Looks the context up through the provider on every call instead of caching it, always
        /// passing the user and project fixed at construction.
        /// </summary>
        public IProjectContext GetProjectContext()
        {
            return _projectContextProvider.GetProjectContext(User, Project);
        }

        public abstract SynchronizationHandle SynchronizationHandle { get; }
    }
}

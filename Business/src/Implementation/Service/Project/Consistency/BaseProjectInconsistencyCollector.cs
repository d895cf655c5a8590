/*
 * Base for project consistency checks. The user-and-project entry point resolves a project context
 * through the injected provider and passes it to the abstract context overload that each subclass
 * implements, so subclasses work only from the context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project.Consistency;
using Business.Service.Project.Consistency;
using Common.Extension;

namespace Business.Implementation.Service.Project.Consistency
{
    internal abstract class BaseProjectInconsistencyCollector : IProjectInconsistencyCollector
    {
        private readonly IProjectContextProvider _projectContextProvider;

        public BaseProjectInconsistencyCollector(
            IProjectContextProvider projectContextProvider)
        {
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));

            _projectContextProvider = projectContextProvider;
        }

        public Task<IEnumerable<IInconsistency>> CollectProjectInconsitenciesAsync(IUser user, IProject project)
        {
            // The subclass's task is returned directly, not awaited, so its result and any fault
            // pass straight to the caller.
            return CollectProjectInconsitenciesAsync(_projectContextProvider.GetProjectContext(user, project));
        }

        public abstract Task<IEnumerable<IInconsistency>> CollectProjectInconsitenciesAsync(IProjectContext projectContext);
    }
}

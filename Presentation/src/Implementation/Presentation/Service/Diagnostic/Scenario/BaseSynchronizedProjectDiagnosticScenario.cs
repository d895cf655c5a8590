/*
 * Base for scenarios that run only over projects whose local data is downloaded. The public
 * RunAsync takes the current project list once and keeps the downloaded projects. It hands them to
 * the subclass's protected RunAsync overload, which does the actual check and builds the result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Diagnostic;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public abstract class BaseSynchronizedProjectDiagnosticScenario : IDiagnosticScenario
    {
        private readonly IProjectService _projectService;
        private readonly IUserManager     _userManager;

        /// <summary>
        /// Exposed so that subclasses can read the logged-in user without holding their own
        /// reference.
        /// </summary>
        protected IUserManager UserManager => _userManager;

        public abstract string Title       { get; }
        public abstract string Description { get; }
        public abstract IFontBasedIcon Icon { get; }
        protected BaseSynchronizedProjectDiagnosticScenario(IProjectService projectService, IUserManager userManager)
        {
            projectService.AssertNotNull(nameof(projectService));
            userManager.AssertNotNull(nameof(userManager));
            _projectService = projectService;
            _userManager = userManager;
        }

        protected abstract Task<IDiagnosticScenarioResult> RunAsync(IEnumerable<IProject> synchronizedProjects);

        public async Task<IDiagnosticScenarioResult> RunAsync()
        {
            // FirstAsync takes only the first emission of the project stream, so this run works on
            // a snapshot, and later changes are not seen.
            var allProjectStatusAgregates = await _projectService.ObserveProjects()
                                                                 .FirstAsync();
            // ToList materializes the filtered projects, so the subclass enumerates a fixed list.
            // The subclass's own try/catch covers only its overload, not this step.
            var synchronizedProjects = allProjectStatusAgregates.Where(agg => agg.LocalDataStatus == ProjectLocalDataStatus.Downloaded)
                                                                .Select(agg => agg.Project)
                                                                .ToList();

            return await RunAsync(synchronizedProjects);
        }
    }
}

/*
 * Runs the project consistency check on each downloaded project for the logged-in user and turns
 * the findings into a diagnostic result. The base class supplies the downloaded projects. This
 * class then asks the consistency service for each project's inconsistencies in turn. A clean
 * project adds a success line, and a project with findings adds one multi-line failure entry
 * listing each group and severity.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Consistency;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Extension.Entity.Project;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Severity = Presentation.Contract.Service.Diagnostic.Severity;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public class ProjectConsistencyDiagnosticScenario : BaseSynchronizedProjectDiagnosticScenario
    {
        private const           Severity                      _severity = Severity.Error;
        private readonly        IProjectConsistencyService    _projectConsistencyService;

        public ProjectConsistencyDiagnosticScenario(IProjectService projectService, IUserManager userManager, IProjectConsistencyService projectConsistencyService)
            : base(projectService, userManager)
        {
            projectConsistencyService.AssertNotNull(nameof(projectConsistencyService));
            _projectConsistencyService = projectConsistencyService;
        }

        public override string Title => Strings.DiagnosticProjectConsistencyDiagnosticScenarioTitle;

        public override IFontBasedIcon Icon => MaterialDesignIconsHelper.FromCode("mdi-database-alert");

        public override string Description => Strings.DiagnosticProjectConsistencyDiagnosticScenarioDescription;

        /// <summary>
        /// Projects are checked one after another, each awaited before the next. With no downloaded
        /// projects both lists stay empty and the result is Passed. For example, two projects, one
        /// clean and one with two inconsistencies, give one success line and one failure entry of
        /// three lines, so the result is Failed with Error.
        /// </summary>
        protected override async Task<IDiagnosticScenarioResult> RunAsync(IEnumerable<IProject> synchronizedProjects)
        {
            try
            {
                var successLogs = new List<string>();
                var failureLogs = new List<string>();

                foreach (var project in synchronizedProjects)
                {
                    // The logged-in user is read again for each project rather than once before
                    // the loop.
                    var inconsistencies = await _projectConsistencyService.CollectProjectInconsitenciesAsync(UserManager.LoggedInUser, project);
                
                    if (inconsistencies.Count == 0)
                    {
                        successLogs.Add($"No inconstency found for {project.ToLogString()}");
                    }
                    else
                    {
                        // All inconsistencies of one project go into one string, so a project
                        // counts as a single failure entry however many findings it has.
                        var builder = new System.Text.StringBuilder();
                        
                        builder.AppendLine($"Inconstencies found for {project.ToLogString()}: ");
                        foreach (var inconsistency in inconsistencies)
                        {
                            builder.AppendLine($"\t- [Group: {inconsistency.Group.Name}] -> {inconsistency.Severity}");
                        }
                        
                        failureLogs.Add(builder.ToString());
                    }
                }

                return DiagnosticScenarioResult.From(successLogs, 
                                                     failureLogs, 
                                                     Severity.Error);
            }
            catch (Exception ex)
            {
                // An exception from any project ends the whole run. Logs gathered for earlier
                // projects are dropped, and only the exception text is reported.
                return DiagnosticScenarioResult.From(new List<string>(), 
                                                     new List<string>{ex.ToString()}, 
                                                     Severity.Error);
            }
        }
    }
}

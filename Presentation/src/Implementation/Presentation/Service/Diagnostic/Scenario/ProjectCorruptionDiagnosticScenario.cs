/*
 * Checks the synchronized projects for unreadable resources. For each project, the scenario reads
 * every downloaded resource in full into a temporary file and treats any resource whose load or
 * copy throws as corrupted. Each project adds one entry to the result: a success line when every
 * downloaded resource reads cleanly, or a failure entry listing the corrupted resources. The
 * result always carries Critical severity, and an exception outside the per-resource check
 * replaces the whole result with that exception's text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Project;
using Business.Contract.Service.Resource;
using Common.Extension;
using ApplicationService.Contract.File;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Extension.Entity.Project;
using Presentation.Icon;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public class ProjectCorruptionDiagnosticScenario :
        BaseSynchronizedProjectDiagnosticScenario
    {
        /// <summary>
        /// Attached to every result, including the one built from an exception.
        /// </summary>
        private const Severity _severity = Severity.Critical;
        private readonly IProjectResourceService _projectResourceService;
        private readonly IFileService _fileService;

        public ProjectCorruptionDiagnosticScenario(
            IProjectService projectService,
            IUserManager userManager,
            IProjectResourceService projectResourceService,
            IFileService fileService) :
            base(projectService, userManager)
        {
            projectResourceService.AssertNotNull(nameof(projectResourceService));
            fileService.AssertNotNull(nameof(fileService));

            _projectResourceService = projectResourceService;
            _fileService = fileService;
        }

        public override string Title =>
            Resources.i18n.Strings.DiagnosticProjectCorruptionDiagnosticScenarioTitle;

        public override IFontBasedIcon Icon =>
            MaterialDesignIconsHelper.FromCode("mdi-image-broken-variant");

        public override string Description =>
            Resources.i18n.Strings.DiagnosticProjectCorruptionDiagnosticScenarioDescription;

        protected override async Task<IDiagnosticScenarioResult> RunAsync(IEnumerable<IProject> synchronizedProjects)
        {
            try
            {
                var successLogs = new List<string>();
                var failureLogs = new List<string>();

                foreach (var project in synchronizedProjects)
                {
                    // Resources that are not downloaded are skipped entirely and never appear in
                    // either log.
                    var downloadedResources = (await _projectResourceService.GetAllProjectResourcesAsync(
                            UserManager.LoggedInUser, project))
                        .Where(r => r.IsDownloaded())
                        .ToList();

                    var corruptedResources = new List<IResource>();

                    foreach (var resource in downloadedResources)
                    {
                        try
                        {
                            // Only a full read counts: the stream is copied into a throwaway temp
                            // file, which the using block disposes. A resource passes only if
                            // loading it and copying every byte succeed.
                            using (var tempFile = _fileService.CreateTempFile())
                            using (var s = await resource.LoadResourceAsync())
                            using (var fileStream = File.OpenWrite(tempFile.FilePath))
                            {
                                await s.CopyToAsync(fileStream);
                            }
                        }
                        catch
                        {
                            // Any exception marks the resource as corrupted, including one from
                            // creating or opening the temp file rather than from the resource
                            // itself.
                            corruptedResources.Add(resource);
                        }
                    }

                    // One entry per project: either a multi-line failure listing the id and format
                    // of each corrupted resource, or a single success line.
                    if (corruptedResources.Count > 0)
                    {
                        var sb = new StringBuilder();
                        sb.AppendLine($"Corruption found for {project.ToLogString()}: ");

                        foreach (var corruptedResource in corruptedResources)
                        {
                            sb.AppendLine(
                                $"\t- Resource corrupted: [Id: {corruptedResource.Id}, " +
                                $"Format: {corruptedResource.FileFormatType}");
                        }

                        failureLogs.Add(sb.ToString());
                    }
                    else
                    {
                        successLogs.Add($"No inconstency found for {project.ToLogString()}");
                    }
                }

                return DiagnosticScenarioResult.From(successLogs, failureLogs, _severity);
            }
            catch (System.Exception exc)
            {
                // Reached, for example, when GetAllProjectResourcesAsync throws. The logs already
                // gathered for earlier projects are discarded, and only this exception text is
                // returned.
                var failureLogs = new List<string>
                {
                    exc.ToString()
                };

                return DiagnosticScenarioResult.From(new List<string>(), failureLogs, _severity);
            }
        }
    }
}

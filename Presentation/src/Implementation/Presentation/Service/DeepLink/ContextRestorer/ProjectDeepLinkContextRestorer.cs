/*
 * Switches the app to the project named by a project deep link, which identifies it by Id or by
 * Code. It requires a logged-in user and at least one of the two identifiers. It does nothing more
 * when the current project already matches either identifier. Otherwise it searches the first
 * project list emitted by the project service, checks that the matching project exists, is
 * downloaded and is not revoked, and then loads it through the project loader. Each failed check
 * throws an Exception with a message.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Service.Project;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.Contract.Service.Project;
using Presentation.Extension;
using ApplicationService.Contract.Navigation;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public class ProjectDeepLinkContextRestorer : BaseDeepLinkContextRestorer<IProjectDeepLinkContext>
    {
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IProjectService _projectService;
        private readonly IProjectLoaderService _projectLoaderService;

        public ProjectDeepLinkContextRestorer(ILogger logger, INavigationService navigationService, IUserManager userManager, IProjectManager projectManager,
            IProjectService projectService, IProjectLoaderService projectLoaderService) : base(logger, navigationService)
        {
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            projectService.AssertNotNull(nameof(projectService));
            projectLoaderService.AssertNotNull(nameof(projectLoaderService));

            _userManager = userManager;
            _projectManager = projectManager;
            _projectService = projectService;
            _projectLoaderService = projectLoaderService;
        }

        public override async Task RestoreContextAsync(IProjectDeepLinkContext deepLinkContext)
        {
            if (_userManager.LoggedInUser == null)
            {
                throw new Exception($"No logged in user");
            }

            if (string.IsNullOrEmpty(deepLinkContext.ProjectId) && string.IsNullOrEmpty(deepLinkContext.ProjectCode))
            {
                throw new Exception($"Project Id or Code should be set");
            }

            var currentProject = _projectManager.CurrentProject;
            // A match on either identifier is enough to skip the reload.
            if (currentProject != null && (currentProject.Id == deepLinkContext.ProjectId || currentProject.Code == deepLinkContext.ProjectCode))
            {
                Logger.Debug($"Project context is already correct");
            }
            else
            {
                // Only the first list emitted by ObserveProjects is searched, and the first entry
                // matching Id or Code wins. A null list or no matching entry leaves projectStatus
                // null.
                var projectStatus = (await _projectService.ObserveProjects().FirstOrDefaultAsync())?.FirstOrDefault(p => p.Project?.Id == deepLinkContext.ProjectId || p.Project?.Code == deepLinkContext.ProjectCode);
                if (projectStatus == null)
                {
                    throw new Exception($"No project found [Id: {deepLinkContext.ProjectId}]");
                }

                // The checks run in this order, so a project that is both not downloaded and
                // revoked reports the download error.
                if (projectStatus.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded)
                {
                    throw new Exception($"Project not downloaded [Id: {deepLinkContext.ProjectId}]");
                }

                if (projectStatus.ParticipationStatus == ProjectParticipationStatus.Revoked)
                {
                    throw new Exception($"Project access revoked [Id: {deepLinkContext.ProjectId}]");
                }

                // Loading happens only after every check passes and only when the current project
                // did not already match.
                await _projectLoaderService.LoadProjectAsync(projectStatus.Project);
            }
        }
    }
}

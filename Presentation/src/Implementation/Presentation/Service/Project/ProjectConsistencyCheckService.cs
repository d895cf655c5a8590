/*
 * Runs a consistency check of a project for a user and reports the outcome as a toast. It shows a
 * success toast when nothing is found. Otherwise it shows a warning toast with the number of
 * inconsistencies and writes a warning log with their details.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project.Consistency;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Project;
using Presentation.Extension.Entity.Project.Consistency;
using Presentation.Resources.i18n;
using ApplicationService.Contract.Message;

namespace Presentation.Implementation.Presentation.Service.Project
{
    public class ProjectConsistencyCheckService : IProjectConsistencyCheckService
    {
        private readonly ILogger _logger;
        private readonly IToastMessageService _toastMessageService;
        private readonly IToastMessageConfigurationFactory _toastMessageConfigurationFactory;
        private readonly IProjectConsistencyService _projectConsistencyService;

        public ProjectConsistencyCheckService(
            ILogger logger,
            IToastMessageService toastMessageService,
            IToastMessageConfigurationFactory toastMessageConfigurationFactory,
            IProjectConsistencyService projectConsistencyService)
        {
            logger.AssertNotNull(nameof(logger));
            toastMessageService.AssertNotNull(nameof(toastMessageService));
            toastMessageConfigurationFactory.AssertNotNull(nameof(toastMessageConfigurationFactory));
            projectConsistencyService.AssertNotNull(nameof(projectConsistencyService));

            _logger = logger;
            _toastMessageService = toastMessageService;
            _toastMessageConfigurationFactory = toastMessageConfigurationFactory;
            _projectConsistencyService = projectConsistencyService;
        }

        public async Task CheckForProjectConsistencyAsync(IUser user, IProject project)
        {
            // Exceptions from collecting inconsistencies are not caught here; they reach the
            // caller and no toast is shown.
            var inconsistencies = await _projectConsistencyService.CollectProjectInconsitenciesAsync(user, project);
            // An empty result returns right after the success toast, so nothing is logged in that
            // case.
            if (!inconsistencies.Any())
            {
                _toastMessageService.Show(_toastMessageConfigurationFactory.CreateSuccessToastMessage(
                    Strings.ProjectConsistencyCheckNoInconsistencyDetectedMessage));
                return;
            }

            _toastMessageService.Show(_toastMessageConfigurationFactory.CreateWarningToastMessage(
                string.Format(Strings.ProjectConsistencyCheckInconsistenciesDetectedMessage, inconsistencies.Count)));

            // The details of each inconsistency go only to the log, never into the toast.
            _logger.Warn(inconsistencies.ToLogString());
        }
    }
}

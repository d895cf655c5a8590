/*
 * Watches the projection service's status stream and turns each status into a log line and, for
 * runs the user did not explicitly request, a snackbar notice matching that status. Init creates
 * the one subscription, and the returned IDisposable is the only handle for ending it. The class
 * keeps no state of its own beyond the injected services, so repeated statuses each produce their
 * own log line and notice.
 */
using System;
using System.Reactive.Linq;
using ApplicationService.Contract.Message;
using Business.Contract.Service.Projection;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Initializer;
using Presentation.Extension.Entity.Project;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class ProjectProjectionStatusNotifierAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IProjectionService _projectionService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        /// <summary>
        /// Every dependency goes through AssertNotNull before any field is assigned.
        /// </summary>
        public ProjectProjectionStatusNotifierAppInitializer(ILogger logger, IProjectionService projectionService, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            projectionService.AssertNotNull(nameof(projectionService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _logger = logger;
            _projectionService = projectionService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        /// <summary>
        /// Nothing is logged or shown until Init is called, and disposing its result stops both the
        /// logging and the notices.
        /// </summary>
        public IDisposable Init()
        {
            // With no ObserveOn in the chain, this handler runs on whichever thread the projection
            // service emits on, once per status.
            return _projectionService.ObserveProjectionStatus().Subscribe((statusWrapper) =>
            {
                // Every status is logged, including those from user-started runs that get no
                // notice.
                _logger.Info($"Projection in progress for {statusWrapper.Project.ToLogString()} -> [Status: {statusWrapper.Status}]");

                // User-started runs are not surfaced here, so the user sees no progress, success
                // or failure notice for them.
                if (statusWrapper.Initiator == ProjectionInitiator.ExplicitRequest)
                {
                    return;
                }

                // Only the three known statuses produce a notice; any other value maps to null and
                // is shown to nobody.
                var configuration = statusWrapper.Status switch
                {
                    ProjectionStatus.InProgress => _snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(Strings.ProjectProjectionInProgressMessage),
                    ProjectionStatus.Done => _snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.ProjectProjectionSuccessMessage),
                    ProjectionStatus.Failed => _snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(Strings.ProjectProjectionFailureMessage),
                    _ => null
                };

                // A Done status from an automatic run shows the success notice, while a status
                // outside the three cases is only logged.
                if (configuration != null)
                {
                    _snackbarMessageService.Show(configuration);
                }
            });
        }
    }
}

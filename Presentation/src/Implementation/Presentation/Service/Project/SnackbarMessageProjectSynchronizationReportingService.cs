/*
 * Turns finished project synchronizations into snackbar messages, reading the outcome from the
 * synchronization handle. Successful runs, with or without non-critical errors, show a success
 * message naming the handle's target project. Faulted runs show a warning when there is no network
 * access and an error otherwise. They show nothing when the failure comes from authentication.
 * Start notifications and any other status produce no message.
 */
using System.Collections.Generic;
using ApplicationService.Contract.Connectivity;
using ApplicationService.Contract.Message;
using Business.Contract.Model.Project;
using Business.Contract;
using Business.Contract.Service.Project.Synchronization;
using Business.Extension;
using Common;
using Common.Extension;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.Service.Project;

public class SnackbarMessageProjectSynchronizationReportingService : IProjectSynchronizationReportingService
{
    private readonly ISnackbarMessageService _snackbarMessageService;
    private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
    private readonly IConnectivityService _connectivityService;

    public SnackbarMessageProjectSynchronizationReportingService(
        ISnackbarMessageService snackbarMessageService,
        ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
        IConnectivityService connectivityService
    )
    {
        snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
        snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
        connectivityService.AssertNotNull(nameof(connectivityService));

        _snackbarMessageService = snackbarMessageService;
        _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        _connectivityService = connectivityService;
    }

    public void OnProjectSynchronizationStarted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null)
    {
    }

    public void OnProjectSynchronizationCompleted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null)
    {
        var status = synchronizationHandle.Status;
        // Messages name the handle's TargetProject; the project argument is not read here.
        var targetProject = synchronizationHandle.TargetProject;

        if (status == SynchronizationStatus.SucceededPerfectly || status == SynchronizationStatus.SucceededWithNonCriticalErrors)
        {
            var snackbarConfiguration = _snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(
                string.Format(Resources.i18n.Strings.ProjectSynchronizationSynchronizationSuccessMessage, targetProject.DisplayName),
                null
            );
            _snackbarMessageService.Show(snackbarConfiguration);
        }
        else if (status == SynchronizationStatus.Faulted)
        {
            var synchronizationException = synchronizationHandle.GetSynchronizationException();

            // Because && binds tighter than ||, this holds when either the exception itself or its
            // direct inner exception is an authentication exception. The null checks send a
            // missing exception or inner exception on to the messages below. Exceptions nested
            // deeper than one level are not examined.
            if (synchronizationException is not null && synchronizationException.IsAuthenticationException() || synchronizationException?.InnerException is not null && synchronizationException.InnerException.IsAuthenticationException() )
            {
                // Users will be redirected to authentication, they know that something is wrong already
                return;
            }
            
            // Example: a faulted run with NetworkAccess.None shows the no-internet warning without
            // the project name. Any other access value shows the error message formatted with the
            // target project's display name.
            var snackbarConfiguration = _connectivityService.CurrentNetworkAccess switch
            {
                NetworkAccess.None => _snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(
                    Resources.i18n.Strings.ProjectSynchronizationFailedNoInternetMessage,
                    null
                ),
                _ => _snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(
                    string.Format(Resources.i18n.Strings.ProjectSynchronizationFailedMessage, targetProject.DisplayName),
                    null
                )
            };

            _snackbarMessageService.Show(snackbarConfiguration);
        }

        // Nothing else to do
    }
}

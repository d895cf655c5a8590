/*
 * Runs an application update check and turns its outcome into user feedback. When the
 * application-layer updater reports a newer version, a confirmation dialog shows the version
 * number and the chosen button decides whether the update is installed or declined; when none is
 * found a success snackbar says so. Every step, including the dialog and the install or decline
 * call, sits inside one try block, so a failure anywhere is logged, reported to the error tracker
 * and shown as an error snackbar instead of reaching the caller.
 */
using System;
using System.Threading.Tasks;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Service.Application;
using ApplicationService.Contract.Dialog;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Factory.ToastMessage;
using ApplicationService.Contract.Message;
using MessageResource = Presentation.Resources.i18n.Strings;

namespace Presentation.Implementation.Presentation.Service.Application
{
    /// <inheritdoc cref="IApplicationUpdaterService" />
    public class ApplicationUpdaterService : IApplicationUpdaterService
    {
        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        /// <summary>
        /// Fully qualified because this class implements a presentation interface with the same
        /// name; this field is the application-layer service that does the actual checking and
        /// updating.
        /// </summary>
        private readonly global::ApplicationService.Contract.Application.IApplicationUpdaterService _applicationUpdaterService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        /// <summary>
        ///     Constructs a new instance of <see cref="ApplicationUpdaterService" /> using the provided
        ///     <see cref="ILogger" />, <see cref="IErrorTracker" />, <see cref="IApplicationUpdaterService" />
        ///     <see cref="IDialogService" />, <see cref="IDialogConfigurationFactory" />, <see cref="ISnackbarMessageService" />
        ///     and <see cref="ISnackbarMessageConfigurationFactory" />.
        /// </summary>
        public ApplicationUpdaterService(ILogger logger,
                                         IErrorTracker errorTracker,
                                         global::ApplicationService.Contract.Application.IApplicationUpdaterService applicationUpdaterService,
                                         IDialogService dialogService,
                                         IDialogConfigurationFactory dialogConfigurationFactory,
                                         ISnackbarMessageService snackbarMessageService,
                                         ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            errorTracker.AssertNotNull(nameof(errorTracker));
            applicationUpdaterService.AssertNotNull(nameof(applicationUpdaterService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _logger = logger;
            _errorTracker = errorTracker;
            _applicationUpdaterService = applicationUpdaterService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        /// <inheritdoc />
        public async Task CheckForUpdateAsync()
        {
            // Covering the dialog and the update calls too means an exception during installation
            // produces the same error snackbar as a failed check.
            try
            {
                // App version check
                if (await _applicationUpdaterService.CheckForUpdateAsync(out var applicationUpdateDetails))
                {
                    // App update available
                    _logger.Info($"Update found --> {applicationUpdateDetails.ApplicationVersionNumber}");
                    // The dialog buttons get the ids "ok" and "cancel", which the result check
                    // below compares against.
                    var applicationUpdateDialogResult = await _dialogService.ShowAsync(
                        _dialogConfigurationFactory.CreateConfirmationDialog(MessageResource
                            .ApplicationUpdaterUpdateAvailableDialogTitle,
                        string.Format(MessageResource.ApplicationUpdaterUpdateAvailableDialogMessage,
                        applicationUpdateDetails.ApplicationVersionNumber), "ok", "cancel"));

                    // Only a clicked button with id "ok" installs; a "cancel" click or a result
                    // with no button clicked (ButtonClicked null makes the pattern false) both
                    // decline the update.
                    if (applicationUpdateDialogResult.ButtonClicked?.Id is "ok")
                        await applicationUpdateDetails.UpdateAppAsync();
                    else
                        await applicationUpdateDetails.DenyUpdateAsync();
                }
                else
                {
                    // App update not available
                    _logger.Info("No update found");
                    // Confirms a finished check that found nothing, so a manual check always ends
                    // with visible feedback.
                    _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(
                        MessageResource.ApplicationUpdaterNoUpdateAvailableMessage));
                }
            }
            catch (Exception e)
            {
                // The exception goes to the error tracker rather than the log message, which
                // carries only a fixed text.
                _logger.Error("An error occurred during app update checking");
                _errorTracker.TrackError(e);

                // Shown after tracking, so the user learns the check failed even though the
                // exception is swallowed here.
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(
                    MessageResource.ApplicationUpdaterUpdateCheckingFailedMessage));
            }
        }
    }
}

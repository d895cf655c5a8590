/*
 * Provides the Android side of project archiving: it resolves a folder for archives after checking
 * storage permission, and it opens that folder or a file in it with another app. The folder path
 * is fixed at construction from the external shared folder and the configured application name.
 * The path method handles the permission flow: it checks, requests when needed and, if access is
 * still denied, offers to open the app settings. The viewing method turns a path inside the
 * archive folder into a file-provider URI and starts a view intent for it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Permission;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Project;
using Presentation.Resources.i18n;
using TalreRen.Forms.Droid.Helper;
using Uri = Android.Net.Uri;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Service.Project
{
    public class AndroidProjectArchiverServiceDelegate : IProjectArchiverServiceDelegate
    {
        #region Fields

        /// <summary>
        /// Full path of the archive folder, computed once. For a shared folder "/storage/x" and
        /// application name "App" it is "/storage/x/App/Archives".
        /// </summary>
        private readonly string _archivingPath;
        private readonly ILogger _logger;
        private readonly IBuildConfigProvider _buildConfigProvider;
        private readonly IDevicePermissionService _devicePermissionService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly Func<Context> _contextProvider;

        #endregion

        public AndroidProjectArchiverServiceDelegate(ILogger logger, IBuildConfigProvider buildConfigProvider, IDevicePermissionService devicePermissionService, IDialogService dialogService, IDialogConfigurationFactory dialogConfigurationFactory, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory, Func<Context> contextProvider)
        {
            logger.AssertNotNull(nameof(logger));
            buildConfigProvider.AssertNotNull(nameof(buildConfigProvider));
            devicePermissionService.AssertNotNull(nameof(devicePermissionService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            contextProvider.AssertNotNull(nameof(contextProvider));

            _logger = logger;
            _buildConfigProvider = buildConfigProvider;
            _devicePermissionService = devicePermissionService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _contextProvider = contextProvider;

            // Path.Combine throws if ApplicationName is null, so construction fails when the build
            // settings have no application name.
            _archivingPath = Path.Combine(FileProviderHelper.Instance.GetExternalSharedFileFolder().AbsolutePath, _buildConfigProvider.ApplicationName, "Archives");
        }


        #region Methods

        /// <summary>
        /// Returns the archive folder path once access is granted and creates the folder on the
        /// way. It returns null when access stays denied, after the user has seen the settings
        /// dialog.
        /// </summary>
        public async Task<string> GetArchivingPathAsync()
        {
            Permission requestedPermission = Permission.Storage;

            // On Android 11 (API level R) and later, the storage check is skipped and treated as
            // granted, so no request or dialog appears there.
            PermissionStatus permissionStatus = Build.VERSION.SdkInt >= BuildVersionCodes.R
                ? PermissionStatus.Granted
                : await _devicePermissionService.CheckPermissionStatusAsync(requestedPermission);

            if (permissionStatus != PermissionStatus.Granted)
            {
                // Show rationale if Operating System says so..
                if (await _devicePermissionService.ShouldShowRequestPermissionRationaleAsync(requestedPermission))
                {
                    _logger.Info("The user needs to grant ressource access manually!");
                }

                permissionStatus = await _devicePermissionService.RequestPermissionAsync(requestedPermission);
            }

            if (permissionStatus == PermissionStatus.Granted)
            {
                // Create directory..
                new Java.IO.File(_archivingPath).Mkdirs();

                return _archivingPath;
            }

            _logger.Warn("The user needs to grant ressource access manually!");

            // The permission is permanently denied, show a manual configuration dialog to the user.
            DialogResult dialogResult = await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateConfirmationDialog(Strings.PermissionRequiredDialogTitle, Strings.PermissionRequiredRedirectToAppSettingsDialogMessage, "ok", "cancel"));
            // A dialog closed without a button has a null ButtonClicked, which counts as not
            // confirmed.
            if (dialogResult.ButtonClicked?.Id == "ok")
            {
                _devicePermissionService.OpenAppSettings();
            }

            // Callers must handle null, which means no usable archive folder. This is returned
            // whether or not the settings screen was opened.
            return null;
        }


        /// <summary>
        /// Opens the archive folder itself, or a file or folder below it when a relative path is
        /// given. A null path becomes "", which resolves to the folder. A target that does not
        /// exist throws before anything is started; that check sits outside the try, so the
        /// exception reaches the caller. The work is synchronous, and the returned task is already
        /// complete.
        /// </summary>
        public Task ShowArchivingDirectoryAsync(string? relativeFilePath = null)
        {
            Java.IO.File archivingDirectory = new Java.IO.File(new Java.IO.File(_archivingPath), relativeFilePath ?? "");
            if (!archivingDirectory.Exists())
            {
                throw new Exception("Path does not exist");
            }

            try
            {
                // The provider was checked for null in the constructor. The result is used without
                // a further check.
                Context context = _contextProvider?.Invoke();

                // Open folders the modern way..
                Uri @uri = FileProviderHelper.Instance.GetUriForFile(context, archivingDirectory);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetData(@uri);
                // SetFlags replaces any existing flags and gives the receiving app read access to
                // the URI only.
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);

                context.StartActivity(intent);
            }
            catch (ActivityNotFoundException e)
            {
                // Only a missing handler app is caught here: it is logged and reported to the
                // user. Any other exception from the URI lookup or from starting the activity goes
                // to the caller.
                _logger.Error(e);

                // Shows the fallback message if there are no handlers..
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(Strings.ProjectArchiverCannotOpenThisFileErrorMessage));
            }

            return Task.CompletedTask;
        }

        #endregion
    }
}

/*
 * Decides whether a project may be synchronized by checking the running app version against a
 * server-supplied minimum for the current device platform. The public check first reads two
 * feature flags, then asks the private helper for the platform's minimum version and compares it
 * with the app version. When the app is too old, it may query the app updater and then shows
 * either an update prompt or an acknowledgement dialog. True lets synchronization go ahead and
 * false blocks it; errors in the server lookup fall through to true, while a failed update check
 * yields false.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.Device;
using ApplicationService.Contract.Dialog;
using Business.Contract.Service.Compatibility;
using Common.Contract.Logger;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Project;
using Presentation.Resources.i18n;
using System.Collections.Generic;
using Business.Contract.Model.Project;

namespace Presentation.Implementation.Presentation.Service.Project
{
    /// <summary>
    /// Keeps no mutable state of its own, so each check works only from the injected collaborators
    /// set once in the constructor.
    /// </summary>
    public class ProjectSynchronizationCompatibilityService : IProjectSynchronizationCompatibilityService
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IServerCompatibilityService _serverCompatibilityService;
        private readonly IApplicationService _applicationService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IApplicationUpdaterService _applicationUpdaterService;
        private readonly IApplicationVersionComparer _applicationVersionComparer;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;

        /// <summary>
        /// Stores the injected collaborators; the asserted ones fail fast here rather than at the
        /// first compatibility check.
        /// </summary>
        public ProjectSynchronizationCompatibilityService(ILogger logger, IEventTracker eventTracker,
            IFeatureFlagProvider featureFlagProvider,
            IServerCompatibilityService serverCompatibilityService, IApplicationService applicationService,
            IDeviceInfoService deviceInfoService, IApplicationUpdaterService applicationUpdaterService,
            IApplicationVersionComparer applicationVersionComparer, IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            eventTracker.AssertNotNull(nameof(eventTracker));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            serverCompatibilityService.AssertNotNull(nameof(serverCompatibilityService));
            applicationService.AssertNotNull(nameof(applicationService));
            applicationUpdaterService.AssertNotNull(nameof(applicationUpdaterService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));

            this._logger = logger;
            this._eventTracker = eventTracker;
            this._featureFlagProvider = featureFlagProvider;
            this._serverCompatibilityService = serverCompatibilityService;
            this._applicationService = applicationService;
            this._deviceInfoService = deviceInfoService;
            this._applicationUpdaterService = applicationUpdaterService;
            this._applicationVersionComparer = applicationVersionComparer;
            this._dialogService = dialogService;
            this._dialogConfigurationFactory = dialogConfigurationFactory;
        }

        /// <summary>
        /// Returns true to allow synchronization and false to block it. The project argument is
        /// never read, so the result depends only on the app version, the server data, the flags
        /// and the user's dialog choice.
        /// </summary>
        public async Task<bool> CheckProjectSynchronizationCompatibilityAsync(IProject project)
        {
            // With the server check switched off, synchronization is allowed without any network
            // call or dialog.
            if (this._featureFlagProvider.ProjectSynchronizationCompatibilityServerCompatibilityCheckEnabled == false)
            {
                this._logger.Info("FeatureFlag: Server compatibility checking is disabled");
                return true;
            }

            // The outer catch covers the server lookup, the comparison and the dialogs, so any
            // exception escaping them ends at the final return true and lets synchronization
            // proceed.
            try
            {
                var appVersion = this._applicationService.ApplicationVersion;
                // The timing scope wraps only the server fetch and the comparison; it is disposed
                // before any update check or dialog.
                using (this._logger.Time("Getting server/app version compatibility"))
                {
                    var compatibility = await this.GetPlatformSpecificCompatibilityAsync();
                    this._logger.Info($"Current app version {appVersion}, compatibility: {JsonConvert.SerializeObject(compatibility)}");

                    // A compare result of zero or more means the current version ranks at or above
                    // the platform minimum by the comparer's ordering. For example, with app
                    // version 2.3.0 against minimum 2.1.0, a positive result returns true at once
                    // and nothing is shown to the user.
                    if (this._applicationVersionComparer.Compare(appVersion, compatibility.MinimumAppVersion) >= 0)
                    {
                        this._logger.Info($"Server compatible with current version {appVersion}");
                        return true;
                    }

                    this._logger.Warn("Server incompatible with current app version!");
                }

                // Both stay at their defaults when the update-check flag is off, which sends
                // control to the "not available" dialog branch below.
                bool shouldUpgradeApp = false;
                IApplicationUpdateDetail applicationUpdateDetail = null;
                if (this._featureFlagProvider.ProjectSynchronizationCompatibilityAppUpdateCheckEnabled)
                {
                    try
                    {
                        // The updater fills applicationUpdateDetail through the out parameter; the
                        // update branch below dereferences it without a null check, so it must be
                        // set whenever true is returned.
                        shouldUpgradeApp = await this._applicationUpdaterService
                            .CheckForUpdateAsync(out applicationUpdateDetail);
                    }
                    catch (Exception ex)
                    {
                        // An update-check error blocks synchronization here instead of reaching
                        // the outer catch, which would have allowed it.
                        this._logger.Error(ex);
                        return false;
                    }
                }
                else
                {
                    this._logger.Info("FeatureFlag: App store update checking is disabled");
                }

                if (shouldUpgradeApp)
                {
                    this._logger.Info(
                        $"Newer version available on the app store current: {appVersion} --> newer: {applicationUpdateDetail?.ApplicationVersionNumber}");
                    // The only thing inspected afterwards is the clicked button's id, so the
                    // update button's id here must match the string compared below.
                    DialogResult result = await this._dialogService.ShowAsync(
                        new DialogConfiguration.Builder
                        {
                            Title = Strings.ApplicationCompatibilityCheckingUpdateRequiredDialogTitle,
                            Message = string.Format(Strings.ApplicationCompatibilityCheckingUpdateRequiredDialogMessage,
                                appVersion, applicationUpdateDetail?.ApplicationVersionNumber),
                            Type = DialogConfiguration.DialogType.RequireAcknowledgement,
                            Buttons = new List<DialogButton>
                            {
                                new DialogButton("updateAppButtonId")
                                {
                                    Title = Strings.ApplicationCompatibilityCheckingUpdateRequiredUpdateAppDialogButtonTitle,
                                    Style = DialogButton.DialogButtonStyle.Normal
                                },
                                new DialogButton("cancel")
                                {
                                    Title = Strings.ButtonCancelTitle,
                                    Style = DialogButton.DialogButtonStyle.Cancel
                                }
                            }
                        }.Build());

                    // Because of the null-conditional, a dialog closed without any button counts
                    // as a denial and runs the deny path.
                    if (result.ButtonClicked?.Id == "updateAppButtonId")
                    {
                        this._eventTracker.UserEvent("Update app clicked");
                        await applicationUpdateDetail.UpdateAppAsync();
                    }
                    else
                    {
                        this._eventTracker.UserEvent("App updated denied");
                        await applicationUpdateDetail.DenyUpdateAsync();
                    }
                }
                else
                {
                    // Reached both when the store reports no newer version and when update
                    // checking is disabled by flag; the user can only acknowledge, and
                    // synchronization stays blocked.
                    this._logger.Warn("No compatible app were found on the store!");
                    await this._dialogService.ShowAsync(this._dialogConfigurationFactory.CreateAcknowledgmentDialog(
                        Strings.ApplicationCompatibilityCheckingUpdateRequiredDialogTitle,
                        string.Format(Strings.ApplicationCompatibilityCheckingUpdateNotAvailableDialogMessage,
                            appVersion),
                        "ok"));
                    this._eventTracker.UserEvent("Dialog acknowledged");
                }

                // Every path past the failed comparison ends here with false, including after the
                // user chooses to update, so this synchronization attempt never proceeds.
                return false;
            }
            catch (Exception e)
            {
                this._logger.Error(e);
            }

            // Reached only from the outer catch, after the exception has been logged.
            return true;
        }

        /// <summary>
        /// Fetches the server compatibility data and narrows it to the minimum version for the
        /// running platform.
        /// </summary>
        private async Task<AppCompatibility> GetPlatformSpecificCompatibilityAsync()
        {
            var compatibility =
                await this._serverCompatibilityService.GetAppCompatibilityAsync();
            string platform;
            // Maps the device platform to the key used in the server's minimum-version map; the
            // two keys differ in casing and are used exactly as spelled.
            switch (this._deviceInfoService.Platform)
            {
                case Platform.Android:
                    platform = "android";
                    break;
                case Platform.Ios:
                    platform = "iOS";
                    break;
                // Any other platform throws here; the caller's outer catch logs it and returns
                // true, so synchronization is allowed on such platforms.
                default: throw new NotSupportedException();
            }

            // If the map is null or lacks the platform key, MinimumAppVersion stays null, and that
            // null is passed on to the version comparer.
            string minimumAppVersion = null;
            compatibility.MinimumAppVersions?.TryGetValue(platform, out minimumAppVersion);
            return new AppCompatibility
            {
                MinimumAppVersion = minimumAppVersion
            };
        }

        /// <summary>
        /// Value type carrying just the chosen minimum version; the check method serializes it into
        /// its log line.
        /// </summary>
        private struct AppCompatibility
        {
            public string MinimumAppVersion { get; set; }
        }
    }
}

/*
 * Decides which navigations are tracked and builds their events. Tracking needs the
 * navigation-tracking feature flag on and a logged-in user, and for navigation events, pops are
 * skipped. Extract uses the page name as the event name and adds a metadata dictionary of user,
 * team, project, application and device values, all read at the moment of the call.
 */
using System.Collections.Generic;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.Device;
using ApplicationService.Contract.Navigation;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.NavigationTracking;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.NavigationTracking
{
    public class NavigationTrackerDelegate : INavigationTrackerDelegate
    {
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IApplicationService _applicationService;
        private readonly IDeviceInfoService _deviceInfoService;
        /// <summary>
        /// These converters turn the device idiom and platform enums into the strings stored in the
        /// metadata.
        /// </summary>
        private readonly IEnumConverter<Idiom> _idiomEnumConverter;
        private readonly IEnumConverter<Platform> _platformEnumConverter;

        public NavigationTrackerDelegate(
            IFeatureFlagProvider featureFlagProvider,
            IUserManager userManager,
            IProjectManager projectManager,
            IApplicationService applicationService,
            IDeviceInfoService deviceInfoService,
            IEnumConverter<Idiom> idiomEnumConverter,
            IEnumConverter<Platform> platformEnumConverter)
        {
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            applicationService.AssertNotNull(nameof(applicationService));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            idiomEnumConverter.AssertNotNull(nameof(idiomEnumConverter));
            platformEnumConverter.AssertNotNull(nameof(platformEnumConverter));

            _featureFlagProvider = featureFlagProvider;
            _userManager = userManager;
            _projectManager = projectManager;
            _applicationService = applicationService;
            _deviceInfoService = deviceInfoService;
            _idiomEnumConverter = idiomEnumConverter;
            _platformEnumConverter = platformEnumConverter;
        }

        /// <summary>
        /// Checks run in order: feature flag, logged-in user, then action; the first one that fails
        /// returns false.
        /// </summary>
        public bool ShouldTrack(NavigationEvent navigationEvent)
        {
            if (!_featureFlagProvider.NavigationTrackingEnabled)
            {
                return false;
            }

            if (_userManager.LoggedInUser == null)
            {
                return false;
            }

            // Returning to an earlier page records no event; only the other actions are tracked.
            if (navigationEvent.NavigationAction == NavigationAction.Pop)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same checks as the navigation-event overload but without the action test, since a page
        /// name carries no action.
        /// </summary>
        public bool ShouldTrack(string pageName)
        {
            if (!_featureFlagProvider.NavigationTrackingEnabled)
            {
                return false;
            }

            if (_userManager.LoggedInUser == null)
            {
                return false;
            }

            return true;
        }

        public (string eventName, IDictionary<string, string> metaData) Extract(NavigationEvent navigationEvent)
        {
            var pageName = string.Empty;
            // If the weakly held view model has been collected, the page name stays empty and the
            // event is still built.
            if (navigationEvent.WeakNavigableViewModel.TryGetTarget(out var viewModel))
            {
                pageName = viewModel.GetType().Name;
            }

            return Extract(pageName);
        }


        /// <summary>
        /// The page name becomes the event name unchanged. Optional groups are added only when
        /// present; with a logged-in user and no selected team or project, the dictionary holds the
        /// two user keys plus the six application and device keys. Those six keys are always added,
        /// whatever their values.
        /// </summary>
        public (string eventName, IDictionary<string, string> metaData) Extract(string pageName)
        {
            var metaData = new Dictionary<string, string>();
            
            // The user is read again here because Extract does not depend on ShouldTrack having
            // run first.
            var loggedInUser = _userManager.LoggedInUser;
            if (loggedInUser != null)
            {
                metaData.Add("userId", loggedInUser.Id);
                metaData.Add("userDisplayName", loggedInUser.DisplayName);
            }

            var currentTeam = _userManager.SelectedTeam;
            if (currentTeam != null)
            {
                metaData.Add("currentTeamId", currentTeam.Id);
                metaData.Add("currentTeamName", currentTeam.Name);
            }

            var currentProject = _projectManager.CurrentProject;
            if (currentProject != null)
            {
                metaData.Add("currentProjectId", currentProject.Id);
                metaData.Add("currentProjectDisplayName", currentProject.DisplayName);
            }
            
            metaData.Add("applicationBuildCode", _applicationService.ApplicationBuildCode);
            metaData.Add("applicationId", _applicationService.ApplicationId);
            metaData.Add("applicationVersion", _applicationService.ApplicationVersion);
            
            // Idiom and platform go through the injected converters, so their text comes from
            // those converters and not from the enum names.
            metaData.Add("deviceIdiom", _idiomEnumConverter.ToString(_deviceInfoService.Idiom));
            metaData.Add("devicePlatform", _platformEnumConverter.ToString(_deviceInfoService.Platform));
            metaData.Add("deviceOsVersion", _deviceInfoService.OsVersion);

            return (pageName, metaData);
        }
    }
}

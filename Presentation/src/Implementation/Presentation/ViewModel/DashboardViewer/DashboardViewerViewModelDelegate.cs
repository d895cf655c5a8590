/*
 * Supplies the dashboard viewer with a default dashboard mode, taken from the device idiom, and
 * with a parameter bundle built from the current project, the logged-in user, that user's teams,
 * the server address, a dashboard access token and the OAuth client id. The seven injected
 * collaborators are checked in the constructor and only read afterwards. The domain objects are
 * copied field by field into private wrapper classes, so the returned parameter holds its own
 * property values instead of the managers' objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Device;
using Business.Contract.Service.Dashboard;
using Business.Contract.Service.User;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.DashboardViewer;

namespace Presentation.Implementation.Presentation.ViewModel.DashboardViewer
{
    /// <summary>
    /// Gathers the project, user, team, token and configuration data the dashboard viewer needs.
    /// </summary>
    public class DashboardViewerViewModelDelegate : IDashboardViewerViewModelDelegate
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IOAuthConfigProvider _oauthConfigProvider;
        private readonly IUserService _userService;
        private readonly IDashboardService _dashboardService;
        /// <summary>
        /// Used only for its Idiom, in GetDefaultDashboardModeAsync.
        /// </summary>
        private readonly IDeviceInfoService _deviceInfoService;

        public DashboardViewerViewModelDelegate(IConfigurationManager configurationManager, IUserManager userManager, IProjectManager projectManager, IOAuthConfigProvider oauthConfigProvider, IUserService userService, IDashboardService dashboardService, IDeviceInfoService deviceInfoService)
        {
            // All seven dependencies are checked before any field is assigned.
            configurationManager.AssertNotNull(nameof(configurationManager));
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            oauthConfigProvider.AssertNotNull(nameof(oauthConfigProvider));
            userService.AssertNotNull(nameof(userService));
            dashboardService.AssertNotNull(nameof(dashboardService));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            
            _configurationManager = configurationManager;
            _userManager = userManager;
            _projectManager = projectManager;
            _oauthConfigProvider = oauthConfigProvider;
            _userService = userService;
            _dashboardService = dashboardService;
            _deviceInfoService = deviceInfoService;
        }

        public Task<DashboardMode> GetDefaultDashboardModeAsync()
        {
            // Only Phone and Tablet have a matching dashboard mode; any other idiom maps to
            // DashboardMode.Unknow.
            var defaultDashboardMode = _deviceInfoService.Idiom switch
            {
                Idiom.Phone => DashboardMode.Mobile,
                Idiom.Tablet => DashboardMode.Desktop,
                _ => DashboardMode.Unknow
            };
            
            // No asynchronous work happens here. The idiom is read again on every call, and
            // nothing is cached.
            return Task.FromResult(defaultDashboardMode);
        }

        /// <summary>
        /// Expects both a current project and a logged-in user; the property reads below fail if
        /// either is null. The user's teams and the dashboard token come from two awaited service
        /// calls made in sequence.
        /// </summary>
        public async Task<IDashboardViewerParameter> LoadParameterAsync()
        {
            // Project and user are read into locals before the first await. Changes to
            // CurrentProject or LoggedInUser during the awaited calls therefore do not affect this
            // result.
            var currentProject = _projectManager.CurrentProject;
            var currentUser = _userManager.LoggedInUser;
            var userTeams = await _userService.GetUserTeamsAsync(currentUser);
            // Only this address and the OAuth client id are taken from configuration. The token
            // comes from the dashboard service.
            var apiAddress = _configurationManager.ServerBaseURL;
            var dashboardToken = await _dashboardService.GetDashboardAccessTokenAsync();
            
            // Teams are projected with ToList, so the sequence from GetUserTeamsAsync is
            // enumerated once, here, rather than each time the viewer reads CurrentUserTeams.
            // TrimEnd strips every trailing slash before "/api" is appended, so "server/" and
            // "server//" both become "server/api". Locale is stored as the string from its
            // ToString call.
            return new DashboardViewerParameter()
            {
                ApiBaseUrl = apiAddress.TrimEnd('/') + "/api",
                DashboardAccessToken = dashboardToken,
                OAuthClientId = _oauthConfigProvider.OAuthClientId,
                CurrentProject = new ProjectWrapper
                {
                    Id = currentProject.Id,
                    Code = currentProject.Code,
                    DisplayName = currentProject.DisplayName
                },
                CurrentUser = new UserWrapper
                {
                    Id = currentUser.Id,
                    DisplayName = currentUser.DisplayName,
                    Email = currentUser.Email,
                    Locale = currentUser.Locale.ToString(),
                },
                CurrentUserTeams = userTeams.Select(team => new TeamWrapper
                {
                    Id = team.Id,
                    Code = team.Code,
                    Name = team.Name
                }).ToList()
            };
        }

        /// <summary>
        /// Plain holders of the interfaces returned to the viewer, private to this delegate.
        /// </summary>
        private class DashboardViewerParameter : IDashboardViewerParameter
        {
            /// <summary>
            /// Already ends in "/api" when set by LoadParameterAsync.
            /// </summary>
            public string ApiBaseUrl { get; set; }
            public string DashboardAccessToken { get; set; }
            public string OAuthClientId { get; set; }
            public IProject CurrentProject { get; set; }
            public IUser CurrentUser { get; set; }
            public IEnumerable<ITeam> CurrentUserTeams { get; set; }
        }

        /// <summary>
        /// Holds only the three project fields copied in LoadParameterAsync. A member added to
        /// IProject must be added here and also filled in there.
        /// </summary>
        private class ProjectWrapper : IProject
        {
            public string Id { get; set; }
            public string Code { get; set; }
            public string DisplayName { get; set; }
        }

        /// <summary>
        /// Locale is a string here, unlike the user object it is copied from, where
        /// LoadParameterAsync calls ToString on it.
        /// </summary>
        private class UserWrapper : IUser
        {
            public string Id { get; set; }
            public string DisplayName { get; set; }
            public string Email { get; set; }
            public string Locale { get; set; }
        }

        /// <summary>
        /// One instance is created for each team returned by GetUserTeamsAsync. An empty team list
        /// yields an empty list, not null.
        /// </summary>
        private class TeamWrapper : ITeam
        {
            public string Id { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
        }
    }
}

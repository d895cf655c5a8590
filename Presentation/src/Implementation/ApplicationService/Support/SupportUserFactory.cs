/*
 * Builds the support-system profile for a user from the user record together with the current app,
 * project, team, company and device state. The one public method reads the server base URL and the
 * company information. It then fills a private profile type whose Id is a server URL for the user
 * and whose metadata is a string dictionary of context values. All values are snapshots taken at
 * the time of the call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.Device;
using ApplicationService.Support.Contract;
using Business.Contract.Model.User;
using Business.Contract.Service.Company;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Implementation.Presentation.Initializer;

namespace Presentation.Implementation.ApplicationService.Support
{
    public class SupportUserFactory : ISupportUserFactory
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly IProjectManager _projectManager;
        private readonly IUserManager _userManager;
        private readonly ICompanyService _companyService;
        private readonly IApplicationService _applicationService;
        private readonly IDeviceInfoService _deviceInfoService;
        /// <summary>
        /// Turns the device platform enum into the string stored under the LatestDevicePlaform key.
        /// </summary>
        private readonly IEnumConverter<Platform> _platformEnumConverter;

        public SupportUserFactory(IConfigurationManager configurationManager,
            IProjectManager projectManager,
            IUserManager userManager,
            ICompanyService companyService,
            IApplicationService applicationService,
            IDeviceInfoService deviceInfoService,
            IEnumConverter<Platform> platformEnumConverter)
        {
            configurationManager.AssertNotNull(nameof(configurationManager));
            projectManager.AssertNotNull(nameof(projectManager));
            userManager.AssertNotNull(nameof(userManager));
            companyService.AssertNotNull(nameof(companyService));
            applicationService.AssertNotNull(nameof(applicationService));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            platformEnumConverter.AssertNotNull(nameof(platformEnumConverter));

            _configurationManager = configurationManager;
            _projectManager = projectManager;
            _userManager = userManager;
            _companyService = companyService;
            _applicationService = applicationService;
            _deviceInfoService = deviceInfoService;
            _platformEnumConverter = platformEnumConverter;
        }

        public async Task<ISupportUser> CreateSupportUserAsync(IUser user)
        {
            user.AssertNotNull(nameof(user));

            // The base URL is used both to form the user Id and as the CompanyURL metadata value.
            var companyApiUrl = _configurationManager.ServerBaseURL;
            // The company information is read through a null-conditional, so a null result yields
            // a null CompanyName instead of an exception.
            var companyInfo = await _companyService.GetCompanyInformationAsync();

            // Id takes the form base URL, then "/api/users/", then the user Id. For example, base
            // B and user 42 give B/api/users/42. A missing project, team or company leaves a null
            // value under its key rather than dropping the key.
            return new SupportUser
            {
                Email = user.Email,
                Name = user.DisplayName,
                Id = $"{companyApiUrl}/api/users/{user.Id}",
                MetaData = new Dictionary<string, string>
                {
                    { "ProjectCode", _projectManager.CurrentProject?.Code },
                        { "TeamName", _userManager.SelectedTeam?.Name },
                        { "CompanyName", companyInfo?.DisplayName },
                        { "CompanyURL", companyApiUrl },
                        { "DisplayName", user.DisplayName },
                        { "UserLocale", user.Locale.ToString() },
                        { "LatestAppVersion", _applicationService.ApplicationVersion },
                        { "LatestMobileDeviceVersion", _deviceInfoService.OsVersion },
                        { "LatestDevicePlaform", _platformEnumConverter.ToString(_deviceInfoService.Platform) }
                }
            };
        }

        /// <summary>
        /// A plain settable holder that is returned through ISupportUser; it is private, so callers
        /// see only the interface.
        /// </summary>
        private class SupportUser : ISupportUser
        {
            public string Id { get; set; }
            public string Email { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Context key-value pairs sent with the profile; individual values may be null.
            /// </summary>
            public IDictionary<string, string> MetaData { get; set; }
        }
    }
}

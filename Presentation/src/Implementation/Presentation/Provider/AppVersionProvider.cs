/*
 * Builds a localized, human-readable version string from the version reported by the application
 * service.
 */
using ApplicationService.Contract.Application;
using Common.Extension;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.Provider
{
    public class AppVersionProvider
    {
        private readonly IApplicationService _applicationService;

        public AppVersionProvider(IApplicationService applicationService)
        {
            applicationService.AssertNotNull(nameof(applicationService));

            _applicationService = applicationService;
        }

        public string GetHumanReadableAppVersion()
        {
            // The version fills the {0} slot of the localized template; a template without {0}
            // drops the version from the text.
            return string.Format(Strings.ApplicationVersionTitle, _applicationService.ApplicationVersion);
        }
    }
}

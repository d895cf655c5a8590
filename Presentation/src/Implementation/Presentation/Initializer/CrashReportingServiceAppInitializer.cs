/*
 * Starts the crash reporting service and keeps its user id in step with the logged-in user. Init
 * passes the service the feature flag, a handler that answers NotHandled for every report, a
 * callback that builds a JSON attachment of app metadata, and callbacks for the last and current
 * log. It then returns the subscription that turns each LoggedInUser value into an id made of the
 * email and the server host, or null when no user is logged in; disposing it stops the updates.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.User;
using Common.Extension;
using Newtonsoft.Json;
using ApplicationService.Crash.Contract;
using ApplicationService.Crash.Contract.Service;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class CrashReportingServiceAppInitializer : IAppInitializer
    {
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly ICrashReportingService _crashReportingService;
        private readonly IConfigurationManager _configurationManager;
        private readonly IUserManager _userManager;
        private readonly IAppMetaDataProvider _appMetaDataProvider;
        private readonly ILogProvider _logProvider;


        public CrashReportingServiceAppInitializer(IFeatureFlagProvider featureFlagProvider,
                                                   ICrashReportingService crashReportingService,
                                                   IConfigurationManager configurationManager,
                                                   IUserManager userManager,
                                                   IAppMetaDataProvider appMetaDataProvider,
                                                   ILogProvider logProvider)
        {
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            crashReportingService.AssertNotNull(nameof(crashReportingService));
            configurationManager.AssertNotNull(nameof(configurationManager));
            userManager.AssertNotNull(nameof(userManager));
            appMetaDataProvider.AssertNotNull(nameof(appMetaDataProvider));
            logProvider.AssertNotNull(nameof(logProvider));

            _featureFlagProvider = featureFlagProvider;
            _crashReportingService = crashReportingService;
            _configurationManager = configurationManager;
            _userManager = userManager;
            _appMetaDataProvider = appMetaDataProvider;
            _logProvider = logProvider;
        }

        public IDisposable Init()
        {
            // The task from InitAsync is not awaited, so Init moves straight on to the user id
            // subscription.
            _crashReportingService.InitAsync(_featureFlagProvider.CrashReportingEnabled, _ => Task.FromResult(ReportHandling.NotHandled), GenerateEnvironmentAttachement, () => _logProvider.GetLastLog(), () => _logProvider.GetCurrentLog());

            return _userManager
                  .WhenAnyValue(manager => manager.LoggedInUser)
                  .Select(user => user != null ? $"{user.Email}@{GetServerUrlWithoutProtocol()}" : null)
                  .Subscribe(_crashReportingService.SetUserId);
        }

        private string GetServerUrlWithoutProtocol()
        {
            string serverBaseUrl = _configurationManager.ServerBaseURL;

            if (serverBaseUrl == null)
            {
                return String.Empty;
            }

            string protocolDivider = "//";

            var protocolDividerIndex = serverBaseUrl.IndexOf(protocolDivider);

            if (protocolDividerIndex == -1)
            {
                return serverBaseUrl;
            }

            return serverBaseUrl.Substring(protocolDividerIndex + protocolDivider.Length);
        }

        private string GenerateEnvironmentAttachement(IErrorReport errorReport)
        {
            // Blocks on the metadata task so the attachment can be returned as a plain string.
            // Each entry is keyed by Name and holds MultiAttr when that is non-null, otherwise
            // SingleAttr; two entries with the same Name make ToDictionary throw.
            return JsonConvert.SerializeObject(_appMetaDataProvider.CollectMetaDataAsync().GetAwaiter().GetResult().ToDictionary(m => m.Name, m => (object)m.MultiAttr ?? m.SingleAttr), Formatting.Indented);
        }
    }
}

/*
 * Reads the analytics feature flag and starts the analytics service with it. When the flag is on,
 * it also keeps the analytics user id in step with the logged-in user, built as the user's email,
 * an "@", and the server base URL without its scheme. The subscription that does this lives in the
 * returned CompositeDisposable, so disposing that result stops further user id updates. When the
 * flag is off, the returned disposable is empty and the user id is never set.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Analytics.Contract.Service;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class AnalyticsServiceAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IAnalyticsService _analyticsService;
        private readonly IConfigurationManager _configurationManager;
        private readonly IUserManager _userManager;

        public AnalyticsServiceAppInitializer(ILogger logger, IFeatureFlagProvider featureFlagProvider, IAnalyticsService analyticsService,
            IConfigurationManager configurationManager, IUserManager userManager)
        {
            logger.AssertNotNull(nameof(logger));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            analyticsService.AssertNotNull(nameof(analyticsService));
            configurationManager.AssertNotNull(nameof(configurationManager));
            userManager.AssertNotNull(nameof(userManager));

            _logger = logger;
            _featureFlagProvider = featureFlagProvider;
            _analyticsService = analyticsService;
            _configurationManager = configurationManager;
            _userManager = userManager;
        }

        public IDisposable Init()
        {
            var analyticsEnabled = _featureFlagProvider.AnalyticsEnabled;
            _analyticsService.InitAsync(analyticsEnabled);
            _logger.Debug($"Analytics enabled: {analyticsEnabled}");

            var disposables = new CompositeDisposable();
            if (analyticsEnabled)
            {
                // WhenAnyValue emits the current user at once and then on each change. Logging out
                // yields null, which clears the id. The server URL is read again on each emission,
                // so a changed configuration is picked up on the next login.
                _userManager.WhenAnyValue(manager => manager.LoggedInUser)
                    .Select(user => user != null ? $"{user.Email}@{GetServerUrlWithoutProtocol()}" : null)
                    .Subscribe(_analyticsService.SetUserId)
                    .DisposeWith(disposables);
            }

            return disposables;
        }

        private string GetServerUrlWithoutProtocol()
        {
            var serverBaseUrl = _configurationManager.ServerBaseURL;
            if (serverBaseUrl == null)
            {
                return string.Empty;
            }

            var protocolSeparator = "//";
            var protocolSeparatorIndex = serverBaseUrl.IndexOf(protocolSeparator);
            if (protocolSeparatorIndex == -1)
            {
                return serverBaseUrl;
            }

            return serverBaseUrl.Substring(protocolSeparatorIndex + protocolSeparator.Length);
        }
    }
}

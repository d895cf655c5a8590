/*
 * Writes a log line whenever the connectivity service reports a change in network access or in the
 * set of connection profiles. Init sets up both subscriptions and returns a composite disposable.
 */
using System;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Connectivity;
using Presentation.Contract.Initializer;
using System.Linq;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class ConnectivityLoggingAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IConnectivityService _connectivityService;

        public ConnectivityLoggingAppInitializer(ILogger logger, IConnectivityService connectivityService)
        {
            logger.AssertNotNull(nameof(logger));
            connectivityService.AssertNotNull(nameof(connectivityService));

            _logger = logger;
            _connectivityService = connectivityService;
        }

        public IDisposable Init()
        {
            var disposables = new CompositeDisposable();

            _connectivityService.NetworkAccess.Subscribe(access =>
                                       {
                                           _logger.Info($"Connection access changed --> [{access}]");
                                       });

            _connectivityService.ConnectionProfiles.Subscribe(profiles =>
                                                    {
                                                        // Profiles are joined with commas, so a list of two
                                                        // profiles A and B logs as [A,B] and an empty list
                                                        // logs as [].
                                                        _logger.Info($"Connection profiles changed --> [{string.Join(",", profiles.Select(p => p.ToString()))}]");
                                                    });

            return disposables;
        }
    }
}

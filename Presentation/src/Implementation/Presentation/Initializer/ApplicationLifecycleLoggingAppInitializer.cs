/*
 * Logs each state the lifecycle manager's ApplicationState stream reports, at info level. The only
 * handle on this is the returned subscription, and disposing it stops the logging.
 */
using System;
using ApplicationService.Contract.Application;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class ApplicationLifecycleLoggingAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IApplicationLifecycleManager _applicationLifecycleManager;

        public ApplicationLifecycleLoggingAppInitializer(ILogger logger, IApplicationLifecycleManager applicationLifecycleManager)
        {
            logger.AssertNotNull(nameof(logger));
            applicationLifecycleManager.AssertNotNull(nameof(applicationLifecycleManager));

            _logger = logger;
            _applicationLifecycleManager = applicationLifecycleManager;
        }

        public IDisposable Init()
        {
            return _applicationLifecycleManager.ApplicationState
                .Subscribe(state =>
                {
                    _logger.Info($"Application state changed --> [{state}]");
                });
        }
    }
}

/*
 * Chooses which registered push notification handlers are active by matching the handler names
 * listed in the build configuration against each handler's Name. Only listed names that match a
 * registered handler are returned, in configuration order. Unknown names are logged as warnings.
 */
using System.Collections.Generic;
using System.Linq;
using ApplicationService.PushNotification.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.PushNotification;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.PushNotification
{
    public class PushNotificationHandlerProvider
    {
        private readonly ILogger _logger;
        private readonly IEnumerable<IPushNotificationHandler<IPushNotification>> _handlers;
        private readonly IBuildConfigProvider _buildConfigProvider;

        public PushNotificationHandlerProvider(
            ILogger logger,
            IEnumerable<IPushNotificationHandler<IPushNotification>> handlers,
            IBuildConfigProvider buildConfigProvider)
        {
            logger.AssertNotNull(nameof(logger));
            handlers.AssertNotNull(nameof(handlers));
            buildConfigProvider.AssertNotNull(nameof(buildConfigProvider));

            _logger = logger;
            _handlers = handlers;
            _buildConfigProvider = buildConfigProvider;
        }

        public IEnumerable<IPushNotificationHandler<IPushNotification>> GetEnabledHandlers()
        {
            // ToDictionary throws ArgumentException if two registered handlers report the same
            // Name. Name matching uses the default comparer and is case-sensitive.
            var avaialbleHandlers = _handlers.ToDictionary(i => i.Name);
            var enabledHandlers = new List<IPushNotificationHandler<IPushNotification>>();

            // The result follows the configuration order. A handler that is registered but not
            // listed is left out, and a name listed twice is added twice.
            foreach (var handlerName in _buildConfigProvider.EnabledPushNotificationHandlers)
            {   
                if (avaialbleHandlers.TryGetValue(handlerName, out var handler))
                {
                    _logger.Debug($"PushNotification handler [{handlerName}] enabled!");

                    enabledHandlers.Add(handler);
                }
                else
                {
                    _logger.Warn($"PushNotification handler [{handlerName}] does not exist or is not registered in the app!");
                }
            }

            // If no configured name matches, the list is empty.
            return enabledHandlers;
        }
    }

}

/*
 * Writes every push notification to the logger as one JSON line holding the state name and the
 * notification, at a level chosen when the handler is built.
 */
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using Common.Contract.Logger;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.PushNotification;

namespace Presentation.Implementation.Presentation.PushNotification
{
    public class LoggerPushNotificationHandler<TNotification> : IPushNotificationHandler<TNotification>
        where TNotification : IPushNotification
    {
        private readonly ILogger _logger;
        private readonly LogLevel _logLevel;

        public LoggerPushNotificationHandler(
            ILogger logger,
            LogLevel logLevel = LogLevel.Info)
        {
            logger.AssertNotNull(nameof(logger));

            _logger = logger;
            _logLevel = logLevel;
        }

        public string Name => "LoggerHandler";

        public void Handle(Notification<TNotification> notification)
        {
            // State.ToString() gives the enum name, for example "Opened", not its number.
            var pushNotificationLogMsg = JsonConvert.SerializeObject(
                new
                {
                    State = notification.State.ToString(),
                    notification.PushNotification
                });
            _logger.Log(_logLevel, pushNotificationLogMsg);
        }
    }
}

/*
 * Reacts only to notifications the user opened, and shows an info snackbar with a fixed "Deep
 * linking" prefix followed by the localized coming-soon text. Notifications in any other state are
 * ignored. Errors raised while building or showing the snackbar are logged and not passed on.
 */
using System;
using ApplicationService.Contract.Message;
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using Common.Contract.Logger;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.PushNotification;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.PushNotification
{
    public class DeepLinkingMessagePushNotificationHandler<TNotification> : IPushNotificationHandler<TNotification>
        where TNotification : IPushNotification
    {
        private readonly ILogger _logger;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        public DeepLinkingMessagePushNotificationHandler(
            ILogger logger,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _logger = logger;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        public string Name => "DeepLinkingMessageHandler";

        public void Handle(Notification<TNotification> notification)
        {
            // handle only revived notifications, SnackBar message for received notification is being handled by ToastMessagePushNotificationHandler
            if (notification.State != NotificationState.Opened)
            {
                // Returning early also skips the serialization and the snackbar, so those steps
                // run only for opened notifications.
                return;
            }

            // The JSON text holds the state as its enum name next to the notification. This step
            // runs outside the try block, so a serialization error is not caught here.
            var debugString = JsonConvert.SerializeObject(
                new
                {
                    State = notification.State.ToString(),
                    notification.PushNotification
                });


            // A failure from the factory or the snackbar service is logged here instead of
            // reaching the caller.
            try
            {
                var message = "Deep linking: " + Strings.FeatureComingSoonMessage;
                // The second argument is passed as null.
                var annonymousConfigurationWithOpenAction = _snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(message, null);
                _snackbarMessageService.Show(annonymousConfigurationWithOpenAction);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }
    }
}

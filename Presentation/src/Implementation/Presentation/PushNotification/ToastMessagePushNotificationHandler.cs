/*
 * Shows every push notification, whatever its state, as an info toast whose text is the JSON of
 * the notification state name and the notification itself. Errors raised while building or showing
 * the toast are logged, not rethrown.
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

namespace Presentation.Implementation.Presentation.PushNotification
{
    public class ToastMessagePushNotificationHandler<TNotification> : IPushNotificationHandler<TNotification>
        where TNotification : IPushNotification
    {
        private readonly ILogger _logger;
        private readonly IToastMessageService _toastMessageService;
        private readonly IToastMessageConfigurationFactory _toastMessageConfigurationFactory;

        public ToastMessagePushNotificationHandler(
            ILogger logger,
            IToastMessageService toastMessageService,
            IToastMessageConfigurationFactory toastMessageConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            toastMessageService.AssertNotNull(nameof(toastMessageService));
            toastMessageConfigurationFactory.AssertNotNull(nameof(toastMessageConfigurationFactory));

            _logger = logger;
            _toastMessageService = toastMessageService;
            _toastMessageConfigurationFactory = toastMessageConfigurationFactory;
        }

        public string Name => "ToastMessageHandler";

        /// <summary>
        /// No state check here, so a received notification and an opened one each produce a toast.
        /// </summary>
        public void Handle(Notification<TNotification> notification)
        {            
            // The anonymous object gives JSON such as {"State":"Opened","PushNotification":{...}}.
            // It is built before the try block, so a serialization error is not caught here.
            var debugString = JsonConvert.SerializeObject(
                new
                {
                    State = notification.State.ToString(),
                    notification.PushNotification
                });


            // Only the factory and service calls are guarded; their exceptions go to the logger.
            try
            {
                _toastMessageService.Show(_toastMessageConfigurationFactory.CreateInfoToastMessage(debugString));
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }
    }
}

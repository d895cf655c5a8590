/*
 * Passes each notification to every handler in a given collection, in enumeration order. A handler
 * that throws is logged and the rest still run, so one failure does not stop the others.
 */
using System;
using System.Collections.Generic;
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.PushNotification;

namespace Presentation.Implementation.Presentation.PushNotification
{
    public class CompositePushNotificationHandler<TNotification> : IPushNotificationHandler<TNotification>
        where TNotification : IPushNotification
    {
        private readonly ILogger _logger;
        private readonly IEnumerable<IPushNotificationHandler<TNotification>> _handlers;

        public CompositePushNotificationHandler(
            ILogger logger,
            IEnumerable<IPushNotificationHandler<TNotification>> handlers)
        {
            logger.AssertNotNull(nameof(logger));
            handlers.AssertNotNull(nameof(handlers));

            _logger = logger;
            _handlers = handlers;
        }

        public string Name => "CompositeHandler";

        public void Handle(Notification<TNotification> notification)
        {
            // The collection is enumerated again on every Handle call, so a lazy sequence is
            // re-evaluated each time.
            foreach (var handler in _handlers)
            {
                // Catching per handler keeps the loop going: if the first of three handlers
                // throws, the second and third still receive the notification.
                try
                {
                    handler.Handle(notification);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
            }
        }
    }
}

/*
 * Adapts the cross-platform push plugin to Android. Notification permission is read through the
 * compat notification manager, and the device counts as registered when the plugin holds a
 * non-empty token. It also reports Firebase Cloud Messaging as the provider name.
 */
using Android.Content;
using AndroidX.Core.App;
using ApplicationService.PushNotification.Contract;
using Common.Contract.Logger;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.PushNotification.Native.Service
{
    public class AndroidCrossGeeksPushNotificationServiceAdapter : CrossGeeksPushNotificationServiceAdapter
    {
        private readonly Func<Context> _contextProvider;

        public AndroidCrossGeeksPushNotificationServiceAdapter(ILogger logger, Plugin.PushNotification.IPushNotification crossGeeksPushNotificationService, Func<IDictionary<string, object>, IPushNotification> pushNotificationConverter, Func<Context> contextProvider) : base(logger, crossGeeksPushNotificationService, pushNotificationConverter)
        {
            contextProvider.AssertNotNull(nameof(contextProvider));

            _contextProvider = contextProvider;
        }

        public override string ProviderName => "Firebase Cloud Messaging";

        public override Task<bool> AreNotificationsEnabledAsync()
        {
            // The context is fetched from the provider on every call rather than kept, so each
            // check uses whatever context the provider returns at that moment.
            var notificationManager = NotificationManagerCompat.From(_contextProvider());
            return Task.FromResult(notificationManager.AreNotificationsEnabled());
        }

        public override Task<bool> IsRegisteredAsync()
        {
            // Reads the plugin's current token directly, so both a null and an empty token count
            // as unregistered.
            var token = CrossGeeksPushNotificationService.Token;
            return Task.FromResult(!string.IsNullOrEmpty(token));
        }
    }
}

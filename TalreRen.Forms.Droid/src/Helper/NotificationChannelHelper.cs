/*
 * Keeps a registry that maps each NotificationType to an Android notification channel. It pushes
 * those channels to the system NotificationManager, builds notification builders tied to a channel
 * id, and cancels active notifications by channel. Register channels with
 * RegisterNotificationChannel first, then call CreateNotificationChannels. Builders and cancelling
 * only find types that are already registered. Below API 26 (Oreo) every method short-circuits:
 * registration is skipped, channel creation and cancelling do nothing, and builders carry no
 * channel.
 */
using Android.OS;
using Android.App;
using System.Collections.Generic;
using Common.Collection;
using System.Linq;
using System;

namespace TalreRen.Forms.Droid.Helper
{
    public class NotificationChannelHelper
    {
        private static NotificationChannelHelper _instance;
        /// <summary>
        /// Keyed by type, so each type has at most one channel, but several types may point at
        /// channel objects that share one Id.
        /// </summary>
        private readonly IDictionary<NotificationType, NotificationChannel> _notificatonChannelRegistry;

        private NotificationChannelHelper()
        {
            _notificatonChannelRegistry = new Dictionary<NotificationType, NotificationChannel>();
        }

        public static NotificationChannelHelper Instance 
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NotificationChannelHelper();
                }
                return _instance;
            }

        }

        public void CreateNotificationChannels()
        {
            // https://developer.android.com/guide/topics/ui/notifiers/notifications#ManageChannels
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.O)
            {
                // Create the NotificationChannel, but only on API 26+ because
                // the NotificationChannel class is new and not in the support library
                return;
            }

            // Register the channel with the system; you can't change the importance
            // or other notification behaviors after this
            var notificationManager = Application.Context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;
            // Duplicates are removed by Id, so if types A and B both map to a channel "general",
            // only one of those objects is passed to the system; an empty registry passes an empty
            // list.
            var distinctChannels = _notificatonChannelRegistry.Values.Distinct(LambdaEqualityComparer.Create<NotificationChannel, string>(i => i.Id)).ToList();
            notificationManager.CreateNotificationChannels(distinctChannels);
        }

        public void CancelNotifications(NotificationType notificationType)
        {
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.O)
            {
                return;
            }

            // An unregistered type returns early, so nothing is cancelled.
            var channel = GetNotificationChannel(notificationType);
            if (channel == null)
            {
                return;
            }

            var notificationManager = Application.Context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;
            foreach (var currentNotification in notificationManager.GetActiveNotifications())
            {
                // Matching is by channel id, so notifications posted for other types that share
                // the same channel are cancelled too.
                if (currentNotification.Notification?.ChannelId == channel?.Id)
                {
                    notificationManager.Cancel(currentNotification.Id);
                }
            }
        }

        public void RegisterNotificationChannel(NotificationType notificationType, Func<NotificationChannel> channelProvider)
        {
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.O)
            {
                // Create the NotificationChannel, but only on API 26+ because
                // the NotificationChannel class is new and not in the support library
                return;
            }
            // Add throws ArgumentException if the same type is registered twice; the provider is
            // invoked immediately, once per registration.
            _notificatonChannelRegistry.Add(notificationType, channelProvider.Invoke());
        }


        public AndroidX.Core.App.NotificationCompat.Builder GetNotificationBuilder(Android.Content.Context context, NotificationType notificationType)
        {
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.O)
            {
                // Create the NotificationChannel, but only on API 26+ because
                // the NotificationChannel class is new and not in the support library
                return new AndroidX.Core.App.NotificationCompat.Builder(context);
            }

            // On API 26 and later an unregistered type yields null, so callers must check the
            // result.
            if (!_notificatonChannelRegistry.TryGetValue(notificationType, out var notificationChannel))
            {
                return null;
            }
            return new AndroidX.Core.App.NotificationCompat.Builder(context, notificationChannel.Id);
        }

        private NotificationChannel GetNotificationChannel(NotificationType notificationType)
        {
            if(_notificatonChannelRegistry.TryGetValue(notificationType, out var channel))
            {
                return channel;
            }
            return null;
        }

    }
}

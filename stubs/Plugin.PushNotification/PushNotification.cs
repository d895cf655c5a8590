// Stands in for Plugin.PushNotification: IPushNotification, CrossPushNotification.Current, PushNotificationManager
// and PNMessagingService (which posts a message received in the background as a notification, as the plugin's does).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Firebase.Messaging;

namespace Plugin.PushNotification
{
    public interface IPushNotification
    {
        string Token { get; }

        event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;

        event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;

        event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;

        event EventHandler<PushNotificationResponseEventArgs> OnNotificationAction;

        event EventHandler<PushNotificationErrorEventArgs> OnNotificationError;

        void RegisterForPushNotifications();

        void UnregisterForPushNotifications();
    }

    public class PushNotificationTokenEventArgs : EventArgs
    {
        public PushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class PushNotificationDataEventArgs : EventArgs
    {
        public PushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class PushNotificationResponseEventArgs : EventArgs
    {
        public PushNotificationResponseEventArgs(IDictionary<string, object> data, string identifier = "")
        {
            Data = data;
            Identifier = identifier;
        }

        public IDictionary<string, object> Data { get; }

        /// <summary>
        /// The action button tapped; empty for a tap on the notification itself.
        /// </summary>
        public string Identifier { get; }
    }

    public class PushNotificationErrorEventArgs : EventArgs
    {
        public PushNotificationErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public static class CrossPushNotification
    {
        private static readonly Lazy<IPushNotification> _current = new Lazy<IPushNotification>(() => new PushNotificationManager());

        public static IPushNotification Current => _current.Value;
    }

    /// <summary>
    /// The plugin's one instance: it keeps the token and raises the events for what the messaging service receives.
    /// </summary>
    public class PushNotificationManager : IPushNotification
    {
        /// <summary>
        /// The intent extra a tapped notification's intent carries to tell an action button from the body.
        /// </summary>
        public const string ActionIdentifierKey = "action_identifier";

        /// <summary>
        /// The channel the plugin posts its notifications in.
        /// </summary>
        public const string DefaultNotificationChannelId = "PushNotificationChannel";

        private static int _notificationId;

        /// <summary>
        /// The activity that a tapped notification of the plugin starts, which the app gives.
        /// </summary>
        public static Type NotificationActivityType { get; set; }

        public string Token { get; private set; }

        public event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;

        public event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;

        public event EventHandler<PushNotificationResponseEventArgs> OnNotificationAction;

        public event EventHandler<PushNotificationErrorEventArgs> OnNotificationError;

        private static PushNotificationManager Instance => (PushNotificationManager)CrossPushNotification.Current;

        /// <summary>
        /// Registration makes a token for this device, as Firebase would hand one to the messaging service.
        /// </summary>
        public void RegisterForPushNotifications()
        {
            if (Token == null)
            {
                new PNMessagingService().OnNewToken(Guid.NewGuid().ToString("N"));
            }
        }

        public void UnregisterForPushNotifications()
        {
            Token = null;
        }

        /// <summary>
        /// Reports a tapped notification whose intent started or reached an activity: its extras are the data, each
        /// value as a string.
        /// </summary>
        public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse = true)
        {
            var extras = intent?.Extras;
            if (extras == null || extras.KeySet().Count == 0)
            {
                return;
            }

            var data = extras.KeySet().ToDictionary(key => key, key => (object)$"{extras.Get(key)}");
            var identifier = data.TryGetValue(ActionIdentifierKey, out var action) ? action as string : null;
            if (string.IsNullOrEmpty(identifier))
            {
                Instance.OnNotificationOpened?.Invoke(Instance, new PushNotificationResponseEventArgs(data));
            }
            else
            {
                Instance.OnNotificationAction?.Invoke(Instance, new PushNotificationResponseEventArgs(data, identifier));
            }
        }

        internal static void RegisterToken(string token)
        {
            Instance.Token = token;
            Instance.OnTokenRefresh?.Invoke(Instance, new PushNotificationTokenEventArgs(token));
        }

        internal static void RegisterData(IDictionary<string, object> data)
        {
            Instance.OnNotificationReceived?.Invoke(Instance, new PushNotificationDataEventArgs(data));
        }

        /// <summary>
        /// As the plugin's default handler does: a message received while the app is not in the foreground is posted
        /// as a notification, its title and body from the message, whose tap starts the app's notification activity
        /// with the message's data as extras.
        /// </summary>
        internal static void Notify(IDictionary<string, object> data)
        {
            var process = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(process);
            if (process.Importance == Importance.Foreground)
            {
                return;
            }

            var context = Application.Context;
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(new NotificationChannel(DefaultNotificationChannelId, "General", NotificationImportance.Default));
            var intent = new Intent(context, NotificationActivityType);
            foreach (var entry in data)
            {
                intent.PutExtra(entry.Key, $"{entry.Value}");
            }

            var id = Interlocked.Increment(ref _notificationId);
            notificationManager.Notify(id, new Notification
            {
                ChannelId = DefaultNotificationChannelId,
                Title = data.TryGetValue("title", out var title) ? $"{title}" : null,
                Text = data.TryGetValue("body", out var body) || data.TryGetValue("message", out body) ? $"{body}" : null,
                When = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ContentIntent = PendingIntent.GetActivity(context, id, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable)
            });
        }

        internal static void RegisterError(string message)
        {
            Instance.OnNotificationError?.Invoke(Instance, new PushNotificationErrorEventArgs(message));
        }
    }

    /// <summary>
    /// The plugin's Firebase messaging service: a received message's data goes to OnNotificationReceived (and, in the
    /// background, to a notification), a new token to OnTokenRefresh.
    /// </summary>
    public class PNMessagingService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            var data = message?.Data;
            if (data == null)
            {
                PushNotificationManager.RegisterError("The message carries no data.");
                return;
            }
            var parameters = data.ToDictionary(entry => entry.Key, entry => (object)entry.Value);
            PushNotificationManager.RegisterData(parameters);
            PushNotificationManager.Notify(parameters);
        }

        public override void OnNewToken(string token)
        {
            PushNotificationManager.RegisterToken(token);
        }
    }
}

// Stands in for Android's notifications: the NotificationManager keeps the notifications posted (listable by
// ActiveNotifications, cancellable) and the channels created; AlarmManager keeps the alarms set; a PendingIntent
// keeps its intent, and an activity's, sent (as a tapped notification sends its content intent), starts it. Nothing
// is shown and no alarm fires.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public partial class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public int SmallIcon { get; set; }

        public long When { get; set; }

        public PendingIntent ContentIntent { get; set; }

        public Android.OS.Bundle Extras { get; set; } = new Android.OS.Bundle();
    }

    public partial class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public string Description { get; set; }

        public NotificationImportance Importance { get; set; }
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<(string Tag, int Id), Notification> _notifications = new Dictionary<(string, int), Notification>();
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        /// <summary>
        /// Always true here, while Android answers false when the user has turned the app's
        /// notifications off.
        /// </summary>
        public bool AreNotificationsEnabled() => true;

        public IReadOnlyList<NotificationChannel> NotificationChannels
        {
            get
            {
                lock (_channels)
                {
                    return _channels.Values.ToList();
                }
            }
        }

        /// <summary>
        /// The notifications posted and not cancelled, with their ids.
        /// </summary>
        public IReadOnlyList<(int Id, Notification Notification)> ActiveNotifications
        {
            get
            {
                lock (_notifications)
                {
                    return _notifications.Select(n => (n.Key.Id, n.Value)).ToList();
                }
            }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
            {
                // A channel with the same id is replaced whole here, while Android keeps the
                // existing channel's settings and updates only its name and description.
                _channels[channel.Id] = channel;
            }
        }

        public void Notify(int id, Notification notification) => Notify(null, id, notification);

        public void Notify(string tag, int id, Notification notification)
        {
            lock (_notifications)
            {
                _notifications[(tag, id)] = notification;
            }
        }

        public void Cancel(int id) => Cancel(null, id);

        public void Cancel(string tag, int id)
        {
            lock (_notifications)
            {
                _notifications.Remove((tag, id));
            }
        }

        public void CancelAll()
        {
            lock (_notifications)
            {
                _notifications.Clear();
            }
        }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    public partial class PendingIntent : Java.Lang.Object
    {
        private static readonly Dictionary<(Type Component, int RequestCode, bool Broadcast), PendingIntent> _pendingIntents = new Dictionary<(Type, int, bool), PendingIntent>();

        private PendingIntent(Intent intent, int requestCode)
        {
            Intent = intent;
            RequestCode = requestCode;
        }

        public Intent Intent { get; private set; }

        public int RequestCode { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(requestCode, intent, flags, false);

        /// <summary>
        /// A broadcast pending intent gets its own key, but Send still starts an activity with its
        /// intent, where Android would send the broadcast.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(requestCode, intent, flags, true);

        /// <summary>
        /// Android's part when the intent is sent (its notification tapped): the activity it names is started.
        /// </summary>
        public void Send() => Application.Context.StartActivity(Intent);

        public void Cancel()
        {
            lock (_pendingIntents)
            {
                foreach (var key in _pendingIntents.Where(p => p.Value == this).Select(p => p.Key).ToList())
                {
                    _pendingIntents.Remove(key);
                }
            }
        }

        /// <summary>
        /// As on Android, one pending intent a target and request code: NoCreate gives back only one that exists,
        /// UpdateCurrent puts the new intent in it.
        /// </summary>
        private static PendingIntent Get(int requestCode, Intent intent, PendingIntentFlags flags, bool broadcast)
        {
            // Only the target class, request code and kind form the key, while Android also
            // compares action, data, type and categories. So two intents for one class with
            // different actions share one pending intent here but not on Android.
            var key = (intent.Component, requestCode, broadcast);
            lock (_pendingIntents)
            {
                if (_pendingIntents.TryGetValue(key, out var existing))
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                    {
                        existing.Intent = intent;
                    }
                    return existing;
                }
                // CancelCurrent and OneShot change nothing here, while with CancelCurrent Android
                // would drop the existing one and make a new one.
                if (flags.HasFlag(PendingIntentFlags.NoCreate))
                {
                    return null;
                }
                return _pendingIntents[key] = new PendingIntent(intent, requestCode);
            }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
        Immutable = 67108864,
        Mutable = 33554432
    }

    public partial class AlarmManager : Java.Lang.Object
    {
        /// <summary>
        /// The alarms set and not cancelled.
        /// </summary>
        public IList<(AlarmType Type, long TriggerAt, long Interval, PendingIntent Operation)> Alarms { get; } = new List<(AlarmType, long, long, PendingIntent)>();

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => SetInexactRepeating(type, triggerAtMillis, 0, operation);

        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            lock (Alarms)
            {
                Cancel(operation);
                Alarms.Add((type, triggerAtMillis, intervalMillis, operation));
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (Alarms)
            {
                foreach (var alarm in Alarms.Where(a => a.Operation == operation).ToList())
                {
                    Alarms.Remove(alarm);
                }
            }
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3
    }
}

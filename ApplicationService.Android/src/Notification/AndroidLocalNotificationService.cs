/*
 * Shows, schedules, repeats and cancels local notifications on Android, and reports which ones the
 * user opened. Scheduled and repeating notifications are alarms that broadcast to AlarmHandler,
 * which rebuilds the notification from its bundle and shows it. Tapping a shown notification
 * launches NotificationActivity, which publishes the notification to OpenedNotifications and then
 * starts the app's configured activity. The activity and the receiver reach the service through
 * the single Instance. A notification's identifier is both its notification id and the request
 * code of its pending intents, which is how CancelAsync finds them.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.Notification;
using Java.Lang;
using Application = Android.App.Application;

using static System.Reactive.Linq.Observable;

namespace ApplicationService.Android.Notification;

public class AndroidLocalNotificationService : ILocalNotificationService
{
    private const string _payloadKey = "payload";
    public const string NotificationBundleKey = "notification";
    /// <summary>
    /// Created lazily by Instance. The nested activity and receiver use the same object, so they
    /// share its settings and its subject.
    /// </summary>
    private static AndroidLocalNotificationService? _instance;

    public int IconResource { get; set; }

    public int LargeIconResource { get; set; }

    public string DefaultNotificationChannelId { get; set; } = "LocalNotificationChannel";

    public string DefaultNotificationChannelName { get; set; } = "Local notifications";

    public global::Android.App.NotificationImportance DefaultNotificationChannelImportance { get; set; }
        = global::Android.App.NotificationImportance.Default;

    public global::Android.Net.Uri? SoundUri { get; set; }

    public global::Android.Graphics.Color? Color { get; set; }

    public bool ShouldShowWhen { get; set; } = true;

    /// <summary>
    /// The activity started after a notification tap. It has no usable default, so it must be set
    /// before NotificationActivity runs.
    /// </summary>
    public Type NotificationActivityType { get; set; } = default!;

    public global::Android.Content.ActivityFlags? NotificationActivityFlags { get; set; } = global::Android.Content.ActivityFlags.ClearTop | global::Android.Content.ActivityFlags.SingleTop;

    private ISubject<LocalNotification> _openedNotificationSubject;

    private AndroidLocalNotificationService()
    {
        // Openings are replayed for ten seconds, so a subscriber that attaches shortly after a tap
        // has launched the app still receives that notification.
        _openedNotificationSubject = new ReplaySubject<LocalNotification>(TimeSpan.FromSeconds(10));
    }

    public static AndroidLocalNotificationService Instance
    {
        get
        {
            _instance ??= new AndroidLocalNotificationService();
            return _instance;
        }
    }

    public IObservable<LocalNotification> OpenedNotifications
        => _openedNotificationSubject.AsObservable();

    private global::Android.Content.Context Context
        => global::Android.App.Application.Context;

    private AndroidX.Core.App.NotificationManagerCompat NotificationManager
        => AndroidX.Core.App.NotificationManagerCompat.From(Context);


    private global::Android.App.AlarmManager? AlarmManager
        => Context.GetSystemService(global::Android.Content.Context.AlarmService) as global::Android.App.AlarmManager;

    #region - ILocalNotificationService implementation -
    public Task<bool> AreNotificationsEnabledAsync()
    {
        return Task.FromResult(NotificationManager.AreNotificationsEnabled());
    }

    public Task ScheduleAsync(LocalNotification notification, DateTime dateTime)
    {
        var pendingIntent = GetPendingIntent(notification);
        var notifyTime = GetNotifyTime(dateTime);

        // RtcWakeup takes wall-clock milliseconds since the Unix epoch and wakes the device. Set
        // fires once.
        AlarmManager!.Set(global::Android.App.AlarmType.RtcWakeup, notifyTime, pendingIntent);

        return Task.CompletedTask;
    }

    public Task ShowAsync(LocalNotification notification)
    {
        var notificationCompat = Convert(notification);
        NotificationManager.Notify(notification.Identifier, notificationCompat);

        return Task.CompletedTask;
    }

    public Task ShowAtIntervalAsync(LocalNotification notification, TimeSpan interval)
    {
        var pendingIntent = GetPendingIntent(notification);
        // The first alarm fires one interval from now on the elapsed-time clock and then repeats
        // at about that interval. For example, 15 minutes gives 900000 ms for both.
        var milliseconds = (long)interval.TotalMilliseconds;

        AlarmManager!.SetInexactRepeating(
            global::Android.App.AlarmType.ElapsedRealtimeWakeup,
            global::Android.OS.SystemClock.ElapsedRealtime() + milliseconds,
            milliseconds,
            pendingIntent);

        return Task.CompletedTask;
    }

    public Task CancelAsync(int notificationId)
    {
        var notification = new LocalNotification {Identifier = notificationId};
        // NoCreate returns the existing alarm intent for this identifier, or null if there is
        // none. Extras play no part in matching, so a notification carrying only the identifier is
        // enough.
        var pendingIntent = GetPendingIntent(notification, global::Android.App.PendingIntentFlags.NoCreate | global::Android.App.PendingIntentFlags.Mutable);

        if (pendingIntent != null)
            AlarmManager!.Cancel(pendingIntent);

        // Also removes a notification with this id that is already on screen.
        NotificationManager.Cancel(notificationId);

        return Task.CompletedTask;
    }
    #endregion

    public void Initialize(bool createNotificationChannel = true)
    {
        // Channels exist only from API 26. On later OS levels this must run before the first
        // notification, and the channel gets the configured importance in place of the Default
        // passed to the constructor.
        if (createNotificationChannel && (int)global::Android.OS.Build.VERSION.SdkInt >= 26)
        {
            var description = "";

            var notificationChannel = new global::Android.App.NotificationChannel(
                DefaultNotificationChannelId,
                DefaultNotificationChannelName,
                global::Android.App.NotificationImportance.Default)
            {
                Description = description,
                Importance = DefaultNotificationChannelImportance,
            };

            // The service is looked up by the value of NotificationBundleKey, "notification",
            // which is also the name of Android's notification system service.
            var systemNotificationManager = (global::Android.App.NotificationManager?)Context.GetSystemService(NotificationBundleKey)!;
            systemNotificationManager.CreateNotificationChannel(notificationChannel);
        }
    }

    private global::Android.App.Notification Convert(LocalNotification notification)
    {
        var bundle = new global::Android.OS.Bundle();
        // The payload is attached a second time, as an extra on the notification itself.
        bundle.PutString(_payloadKey, notification.Payload);

        // A tap opens NotificationActivity with the whole notification in its bundle, and the
        // activity then publishes it to OpenedNotifications.
        var notificationIntent = new global::Android.Content.Intent(Context, typeof(NotificationActivity));
        notificationIntent.PutExtra(NotificationBundleKey, NotificationBundleHelper.ToBundle(notification));
        // The notification identifier is the request code, so each content intent is tied to one
        // identifier.
        var contentIntent = global::Android.App.PendingIntent.GetActivity(
            Context,
            notification.Identifier,
            notificationIntent,
            global::Android.App.PendingIntentFlags.OneShot | global::Android.App.PendingIntentFlags.UpdateCurrent | global::Android.App.PendingIntentFlags.Immutable);

        // Posted on the default channel with IconResource as the small icon, and the time shown is
        // the moment of building.
        return new AndroidX.Core.App.NotificationCompat.Builder(Context, DefaultNotificationChannelId)
            .SetContentTitle(notification.Title)
            .SetContentText(notification.Body)
            .SetContentIntent(contentIntent)
            .SetSmallIcon(IconResource)
            .SetWhen(JavaSystem.CurrentTimeMillis())
            .AddExtras(bundle)
            .Build();
    }

    private long GetNotifyTime(DateTime notifyTime)
    {
        // A DateTime of unspecified kind is treated as local time here.
        var utcTime = TimeZoneInfo.ConvertTimeToUtc(notifyTime);
        // Seconds between DateTime.MinValue and the Unix epoch. Subtracting them turns DateTime
        // ticks into Unix time, so a UTC time ten seconds after the epoch gives 10000 ms.
        var epochDifference = (new DateTime(1970, 1, 1) - DateTime.MinValue).TotalSeconds;

        return utcTime.AddSeconds(-epochDifference).Ticks / TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// The default flags create or update the broadcast intent. Its request code is the identifier,
    /// so setting a new alarm for the same identifier replaces the earlier alarm and updates its
    /// extras.
    /// </summary>
    private global::Android.App.PendingIntent? GetPendingIntent(LocalNotification notification, global::Android.App.PendingIntentFlags pendingIntentFlags = global::Android.App.PendingIntentFlags.Mutable | global::Android.App.PendingIntentFlags.UpdateCurrent)
    {
        var intent = new global::Android.Content.Intent(Context, typeof(AlarmHandler));
        intent.PutExtra(NotificationBundleKey, NotificationBundleHelper.ToBundle(notification));

        return global::Android.App.PendingIntent.GetBroadcast(Context, notification.Identifier, intent, pendingIntentFlags);
    }

    [global::Android.App.Activity(Label = "@string/app_name", Exported = false, LaunchMode = global::Android.Content.PM.LaunchMode.SingleInstance,
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize,
        ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class NotificationActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        protected override void OnCreate(global::Android.OS.Bundle? savedInsanceState)
        {
            base.OnCreate(savedInsanceState);
            // Publishes the tapped notification first, then hands over to the app's own activity
            // and closes itself.
            HandleNotificationIntent(Intent);
            var notificationService = AndroidLocalNotificationService.Instance;
            // Started with the configured flags, which are ClearTop and SingleTop by default. With
            // null flags the intent gets none.
            var activityIntent = new global::Android.Content.Intent(this, notificationService.NotificationActivityType);
            if (notificationService.NotificationActivityFlags != null)
                activityIntent.SetFlags(notificationService.NotificationActivityFlags.Value);
            StartActivity(activityIntent);
            Finish();
        }

        protected override void OnNewIntent(global::Android.Content.Intent? intent)
        {
            base.OnNewIntent(intent);
            // As a SingleInstance activity, it receives later taps here while it is still alive.
            HandleNotificationIntent(intent);
        }

        private void HandleNotificationIntent(global::Android.Content.Intent? intent)
        {
            // Intents without extras, or without the notification bundle, are ignored.
            if (intent?.Extras != null)
            {
                var bundle = intent.GetBundleExtra(NotificationBundleKey);
                if (bundle == null)
                    return;
                var notification = NotificationBundleHelper.FromBundle(bundle);
                Instance._openedNotificationSubject.OnNext(notification);
            }
        }
    }

    public static class NotificationBundleHelper
    {
        const string _identifierKey = "identifier";
        const string _titleKey = "title";
        const string _bodyKey = "body";
        const string _payloadKey = "payload";

        /// <summary>
        /// Stores the four fields under fixed keys that FromBundle reads back, so the two must stay
        /// in step.
        /// </summary>
        public static global::Android.OS.Bundle ToBundle(LocalNotification notification)
        {
            var bundle = new global::Android.OS.Bundle();
            bundle.PutInt(_identifierKey, notification.Identifier);
            bundle.PutString(_titleKey, notification.Title);
            bundle.PutString(_bodyKey, notification.Body);
            bundle.PutString(_payloadKey, notification.Payload);

            return bundle;
        }

        public static LocalNotification FromBundle(global::Android.OS.Bundle bundle)
        {
            // A missing identifier reads as 0, and missing strings read as null despite the !
            // operators.
            return new LocalNotification
            {
                Identifier = bundle.GetInt(_identifierKey),
                Title = bundle.GetString(_titleKey)!,
                Body = bundle.GetString(_bodyKey)!,
                Payload = bundle.GetString(_payloadKey)!
            };
        }
    }

    [global::Android.Content.BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver")]
    public class AlarmHandler : global::Android.Content.BroadcastReceiver
    {
        /// <summary>
        /// Runs when a scheduled or repeating alarm fires and shows the notification carried in its
        /// bundle. ShowAsync does its work before returning, so the task is not awaited.
        /// </summary>
        public override void OnReceive(global::Android.Content.Context? context, global::Android.Content.Intent? intent)
        {
            if (intent?.Extras != null)
            {
                var bundle = intent.GetBundleExtra(NotificationBundleKey);
                if (bundle == null)
                    return;

                var notification = NotificationBundleHelper.FromBundle(bundle);
                Instance.ShowAsync(notification);
            }
        }
    }
}

/*
 * Android foreground service that shows an ongoing notification with device memory figures while
 * the app is bound to it. OnCreate and OnStartCommand create the notification channel and enter
 * the foreground. OnMemoryInfo, called through the binder, rewrites that notification under the
 * shared id. When the service is unbound or the app task is removed, it stops and records the
 * reason, and OnDestroy then kills the whole app process. The initializer reads the static
 * IsStarted flag to decide when to rebind.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using ApplicationService.Contract.Device;
using AndroidX.Core.App;
using Presentation.Resources.i18n;
using System;
using static Android.App.PendingIntent;

namespace TalreRen.Forms.Droid.Initializer
{
    [Service(Name = "io.prilenia.service.memory_monitoring", Exported = false)]
    public class MemoryMonitoringService : Service, IMemoryInfoListener
    {
        /// <summary>
        /// Records why the service is stopping; only Unbound and TaskRemoved make OnDestroy kill
        /// the process.
        /// </summary>
        private enum ServiceState : int
        {
            Undefined = 0,
            Unbound = 1,
            TaskRemoved = 2,
        }

        private ServiceState _state;

        /// <summary>
        /// Static, so the initializer can read it without a binding; it is set true in OnCreate and
        /// false in GracefullyStop.
        /// </summary>
        public static bool IsStarted { get; private set; }

        /// <summary>
        /// Service binder can be used for component binding
        /// </summary>
        public IBinder Binder { get; private set; }

        #region Service lifecycle
        public override void OnCreate()
        {
            base.OnCreate();

            IsStarted = true;
            _state = ServiceState.Undefined;

            InitForegroundService();
        }

        public override IBinder OnBind(Intent intent)
        {
            Binder = new MemoryMonitoringBinder(this);
            return Binder;
        }

        public override bool OnUnbind(Intent intent)
        {
            var onUnbind = base.OnUnbind(intent);

            _state = ServiceState.Unbound;

            GracefullyStop();

            return onUnbind;
        }

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            base.OnStartCommand(intent, flags, startId);
            InitForegroundService();
            // Sticky asks Android to recreate the service after it is killed, and each
            // OnStartCommand re-enters the foreground.
            return StartCommandResult.Sticky;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            base.OnTaskRemoved(rootIntent);

            _state = ServiceState.TaskRemoved;

            GracefullyStop();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            KillProcessIfNeeded();
        }

        #endregion

        public void OnMemoryInfo(IMemoryInfo memoryInfo)
        {
            // Updates arriving after GracefullyStop are ignored, so the removed notification is
            // not posted again.
            if (!IsStarted) return;

            // The third argument is the available memory as a percentage of the total, rounded to
            // one decimal. For example, 512 available of 2048 total gives 512 / 2048 * 100 = 25.0.
            var text = string.Format(Strings.AndroidLowMemoryForegroundServiceNotificationMessage,
                memoryInfo.TotalDeviceMemory,
                memoryInfo.AvailableDeviceMemory,
                Math.Round(
                    (float)memoryInfo.AvailableDeviceMemory /
                    (float)memoryInfo.TotalDeviceMemory * 100,
                    1
                )
            );

            var notification = CreateNotification(text);
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            // Posting with the same id that StartForeground used replaces the foreground
            // notification rather than adding a second one.
            notificationManager.Notify(LowMemoryModeServiceManagerBoostrapperAppInitializer.SERVICE_RUNNING_NOTIFICATION_ID, notification);
        }

        /// <summary>
        /// Should be used straight at the OnCreate() lifecyle method
        /// </summary>
        private void InitForegroundService()
        {
            // Notification channels exist from Android 8.0 (API 26), so older versions go straight
            // to the notification. The channel makes no sound and shows no badge.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.O)
            {
                var channel = new NotificationChannel(
                    LowMemoryModeServiceManagerBoostrapperAppInitializer.CHANNEL_ID,
                    Strings.AndroidLowMemoryForegroundServiceNotificationChannelName,
                    NotificationImportance.Default
                );
                channel.SetSound(null, null);
                channel.SetShowBadge(false);

                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }

            var notification = CreateNotification(string.Empty);
            StartForeground(LowMemoryModeServiceManagerBoostrapperAppInitializer.SERVICE_RUNNING_NOTIFICATION_ID, notification);
        }

        #region Helpers

        private void GracefullyStop()
        {
            IsStarted = false;
            // The overload taking flags is used from Android 7.0 (API 24) and the boolean form
            // before that; both remove the notification.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.N)
            {
                StopForeground(StopForegroundFlags.Remove);
            }
            else
            {
                StopForeground(true);
            }

            StopSelf();
        }

        private Notification CreateNotification(string contentText)
        {
            var appName = this.GetString(Presentation.Resources.Resource.String.app_name);
            var title = string.Format(Strings.AndroidLowMemoryForegroundServiceNotificationTitle, appName);

            const int requestCode = 0;

            var intent = new Intent(this, typeof(MainActivity));

            // Tapping the notification opens MainActivity through an immutable PendingIntent.
            var pendingIntent = PendingIntent.GetActivity(
                this,
                requestCode,
                intent,
                PendingIntentFlags.Immutable
            );

            // Marking the notification ongoing stops the user from swiping it away while the
            // service runs.
            var notification = new NotificationCompat.Builder(
                        this,
                        LowMemoryModeServiceManagerBoostrapperAppInitializer.CHANNEL_ID)
                    .SetContentTitle(title)
                    .SetContentText(contentText)
                    .SetSmallIcon(Presentation.Resources.Resource.Drawable.ic_talreren_notification)
                    .SetContentIntent(pendingIntent)
                    .SetOngoing(true)
                    .Build();
            return notification;
        }

        private void KillProcessIfNeeded()
        {
            // In the Undefined state, OnDestroy leaves the process alive.
            switch (_state)
            {
                case ServiceState.TaskRemoved:
                case ServiceState.Unbound:
                    {
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());

                        break;
                    }
            }
        }
        #endregion
    }
}

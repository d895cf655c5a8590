using System;
using Android.App;
using Android.Runtime;
using ApplicationService.Android.Notification;
using Plugin.PushNotification;
using Presentation.Resources.i18n;
using TalreRen.Forms.Droid.Helper;
using TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification;
using TalreRen.Forms.Droid.Module;

namespace TalreRen.Forms.Droid
{
    /// <summary>
    /// The application class: sets up what the head reads at the application level (notification
    /// channels, the notification tap activity) and makes the shared app with the head's platform
    /// modules.
    /// </summary>
    [Application]
    public class MainApp : Application
    {
        public const string ProjectSynchronizationNotificationChannelId = "project_synchronization";

        private Lazy<App> _lazyApp;

        public MainApp(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// Made on first use, by MainActivity after Forms.Init, since a Forms application can't
        /// be made before it.
        /// </summary>
        public App App => _lazyApp.Value;

        public override void OnCreate()
        {
            base.OnCreate();

            // The builders the reporting service asks for come from this registry, so the channel
            // is registered before any synchronization can start.
            NotificationChannelHelper.Instance.RegisterNotificationChannel(
                NotificationType.ProjectSynchronizationProgressReport,
                () => new NotificationChannel(ProjectSynchronizationNotificationChannelId, Strings.AndroidProjectSynchronizationReportingNotificationChannelName, NotificationImportance.Low));
            NotificationChannelHelper.Instance.CreateNotificationChannels();

            // A tapped local notification opens the trampoline activity, which hands it to the
            // running app or starts MainActivity.
            AndroidLocalNotificationService.Instance.NotificationActivityType = typeof(NotificationActivity);
            AndroidLocalNotificationService.Instance.Initialize();

            // A tapped push notification opens the same trampoline activity.
            PushNotificationManager.NotificationActivityType = typeof(NotificationActivity);

            _lazyApp = new Lazy<App>(() => new App(new Autofac.Module[]
            {
                new AndroidApplicationModule(),
                new AndroidNotificationModule(),
                new MainAppModule(this)
            }));
        }
    }
}

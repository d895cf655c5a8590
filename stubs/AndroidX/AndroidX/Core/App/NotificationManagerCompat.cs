// Stands in for AndroidX.Core.App's notification helpers: NotificationManagerCompat posts to and cancels in the
// app's NotificationManager (the Mono.Android stand-in keeps them), and NotificationCompat.Builder builds a
// Notification of what is set on it.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public partial class NotificationManagerCompat : Java.Lang.Object
    {
        private readonly NotificationManager _notificationManager;

        private NotificationManagerCompat(NotificationManager notificationManager)
        {
            _notificationManager = notificationManager;
        }

        public static NotificationManagerCompat From(Context context) =>
            new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));

        public bool AreNotificationsEnabled() => _notificationManager.AreNotificationsEnabled();

        public void Notify(int id, Notification notification) => _notificationManager.Notify(id, notification);

        public void Notify(string tag, int id, Notification notification) => _notificationManager.Notify(tag, id, notification);

        public void Cancel(int id) => _notificationManager.Cancel(id);

        public void CancelAll() => _notificationManager.CancelAll();
    }

    public partial class NotificationCompat : Java.Lang.Object
    {
        public partial class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                _notification.SmallIcon = icon;
                return this;
            }

            public Builder SetWhen(long when)
            {
                _notification.When = when;
                return this;
            }

            public Builder AddExtras(Android.OS.Bundle extras)
            {
                _notification.Extras.PutAll(extras);
                return this;
            }

            /// <summary>
            /// Build returns the same Notification object each time, so setters called later still
            /// change it, where AndroidX builds a new one on each call.
            /// </summary>
            public Notification Build() => _notification;
        }
    }
}

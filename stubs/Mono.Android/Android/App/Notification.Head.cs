// Stands in for what the head's notifications use besides: channels created together, the active notifications
// as the status bar lists them, a channel's sound and badge, and the notification builder's progress and icons.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public partial class NotificationManager
    {
        public void CreateNotificationChannels(IList<NotificationChannel> channels)
        {
            foreach (var channel in channels)
            {
                CreateNotificationChannel(channel);
            }
        }

        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications() =>
            ActiveNotifications.Select(n => new Android.Service.Notification.StatusBarNotification(n.Id, n.Notification)).ToArray();
    }

    public partial class NotificationChannel
    {
        public Android.Net.Uri Sound { get; private set; }

        public bool ShowBadge { get; private set; } = true;

        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes) => Sound = sound;

        public void SetShowBadge(bool showBadge) => ShowBadge = showBadge;
    }

    public partial class Notification
    {
        public Android.Graphics.Bitmap LargeIcon { get; set; }

        public int ProgressMax { get; set; }

        public int Progress { get; set; }

        public bool ProgressIndeterminate { get; set; }

        public bool Silent { get; set; }

        public bool Ongoing { get; set; }

        public int Priority { get; set; }
    }

    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2
    }
}

namespace Android.Service.Notification
{
    public partial class StatusBarNotification : Java.Lang.Object
    {
        public StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }

        public Android.App.Notification Notification { get; }
    }
}

namespace Android.Media
{
    public partial class AudioAttributes : Java.Lang.Object
    {
    }
}

namespace Android.Graphics
{
    /// <summary>
    /// Nothing is decoded here: a bitmap of a resource is a plain bitmap.
    /// </summary>
    public partial class BitmapFactory
    {
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => new Bitmap();
    }
}

namespace Android
{
    public partial class Resource
    {
        /// <summary>
        /// The platform's drawables the head names (ids in Android's range; nothing draws them).
        /// </summary>
        public partial class Drawable
        {
            public const int StatNotifySync = 17301651;

            public const int StatSysDownload = 17301633;

            public const int StatSysUpload = 17301640;
        }
    }
}

namespace Android.Content
{
    public partial class Context
    {
        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void SetTheme(int resid)
        {
        }
    }
}

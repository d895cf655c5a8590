// Stands in for the NotificationCompat.Builder members the head's reports of synchronization use: the builder
// without a channel (below API 26), the large icon, progress, silence, ongoing and priority, kept on the
// notification built.
using Android.Content;

namespace AndroidX.Core.App
{
    public partial class NotificationCompat
    {
        public partial class Builder
        {
            public Builder(Context context) : this(context, null)
            {
            }

            public Builder SetLargeIcon(Android.Graphics.Bitmap icon)
            {
                Build().LargeIcon = icon;
                return this;
            }

            public Builder SetProgress(int max, int progress, bool indeterminate)
            {
                var notification = Build();
                notification.ProgressMax = max;
                notification.Progress = progress;
                notification.ProgressIndeterminate = indeterminate;
                return this;
            }

            public Builder SetSilent(bool silent)
            {
                Build().Silent = silent;
                return this;
            }

            public Builder SetOngoing(bool ongoing)
            {
                Build().Ongoing = ongoing;
                return this;
            }

            public Builder SetPriority(int pri)
            {
                Build().Priority = pri;
                return this;
            }
        }
    }
}

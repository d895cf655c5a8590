/*
 * Clears this app's active notifications that sit on the project-synchronization progress channel
 * when the app initializes. Init asks the notification manager for the app's active notifications
 * and builds a throwaway progress-report notification through NotificationChannelHelper only to
 * learn its channel id. It then cancels every active notification posted on that channel. Nothing
 * keeps running afterwards, so Init returns Disposable.Empty on every path, and any exception is
 * logged rather than thrown.
 */
#region

using System;
using System.Linq;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using TalreRen.Forms.Droid.Helper;
using Java.Lang;

#endregion

namespace TalreRen.Forms.Droid.Implementation.Presentation.Initializer
{
    public class ProjectSynchronizationNotificationCleanerAppInitializer : IAppInitializer
    {
        #region private fields

        private readonly ILogger _logger;
        /// <summary>
        /// Invoked only inside Init, so the context is fetched at initialization time rather than
        /// at construction.
        /// </summary>
        private readonly Func<Android.Content.Context> _contextProvider;

        #endregion

        #region constructors

        public ProjectSynchronizationNotificationCleanerAppInitializer(ILogger logger, Func<Android.Content.Context> contextProvider)
        {
            logger.AssertNotNull(nameof(logger));
            contextProvider.AssertNotNull(nameof(contextProvider));

            _logger = logger;
            _contextProvider = contextProvider;
        }

        #endregion
        public IDisposable Init()
        {
            try
            {
                var context = _contextProvider();
                var notifManager = context.GetSystemService(Android.Content.Context.NotificationService) as Android.App.NotificationManager;
                // GetActiveNotifications lists only notifications posted by this app, so other
                // apps' notifications are not affected.
                var appNotifications = notifManager.GetActiveNotifications();

                if (!appNotifications.Any())
                {
                    return Disposable.Empty;
                }

                // The notification is built but not posted; it exists only to read the channel id
                // the helper assigns to this notification type.
                var notification = NotificationChannelHelper.Instance.GetNotificationBuilder(
                    context,
                    NotificationType.ProjectSynchronizationProgressReport).Build();
                var channelId = notification.ChannelId;
                var notificationsWithDefaultChannel = appNotifications
                    .Where(n => n.Notification.ChannelId == channelId)
                    .ToList();

                foreach (var n in notificationsWithDefaultChannel)
                {
                    _logger.Info($"Cancelling notification [Id: {n.Id}]");
                    notifManager.Cancel(n.Id);
                }
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex);
            }

            return Disposable.Empty;
        }
    }
}

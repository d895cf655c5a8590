using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;

namespace Presentation.Contract.PushNotification
{
    /// <summary>
    /// Push notification handler.
    /// </summary>
    /// <typeparam name="TNotification">Push notification type</typeparam>
    public interface IPushNotificationHandler<TNotification> where TNotification : IPushNotification
    {
        /// <summary>
        /// Gets the name of the notification handler.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Handles the notification.
        /// </summary>
        /// <param name="notification">Notification</param>
        void Handle(Notification<TNotification> notification);
    }
}

namespace ApplicationService.PushNotification.Contract.Service
{
    /// <summary>
    /// The push notification service of the platform, over plain notifications.
    /// </summary>
    public interface IPushNotificationService : IPushNotificationService<IPushNotification>
    {
    }
}

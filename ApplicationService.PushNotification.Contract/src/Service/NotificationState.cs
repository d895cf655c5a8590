/*
 * Lists the states a notification can be in; Unknown is the enum's default value.
 */
namespace ApplicationService.PushNotification.Contract.Service
{
    public enum NotificationState
    {
        Unknown,

        Displayed,

        Opened,

        Silent
    }
}

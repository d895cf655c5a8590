/*
 * Adds a topic name to the push message contract.
 */
namespace ApplicationService.PushNotification.Contract
{
    public interface ITopicPushNotification : IPushNotification
    {
        string Topic { get; }
    }
}

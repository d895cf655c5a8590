/*
 * Narrows the push service to topic messages and adds async calls to list, join and leave topics
 * by name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.PushNotification.Contract.Service
{
    public interface ITopicPushNotificationService : IPushNotificationService<ITopicPushNotification>
    {
        Task<IEnumerable<string>> GetSubscribedTopicsAsync();

        Task SubscribeAsync(string topic);

        Task UnsubscribeAsync(string topic);
    }
}

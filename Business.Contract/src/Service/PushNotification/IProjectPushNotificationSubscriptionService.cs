/*
 * Manages push notification subscriptions per project. The subscribed project identifiers are
 * exposed as a read-only observable collection.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Business.Contract.Model.Project;

namespace Business.Contract.Service.PushNotification
{
    public interface IProjectPushNotificationSubscriptionService
    {
        /// <summary>
        ///     Should be called whenever we receive a new device token.
        /// </summary>
        Task UpdateDeviceTokenAsync(string deviceToken);
        /// <summary>
        /// Add, set and remove take params arrays, so any number of projects can be passed,
        /// including none.
        /// </summary>
        Task AddNotificationSubscriptionsAsync(params IProject[] projects);
        Task SetNotificationSubscriptionsAsync(params IProject[] projects);
        Task RemoveNotificationSubscriptionsAsync(params IProject[] projects);
        Task UnsubscribeToAllProjectsAsync();

        /// <summary>
        /// Identifiers are strings, so callers compare project ids, not project instances.
        /// </summary>
        ReadOnlyObservableCollection<string> SubscribedProjectIds { get; }
    }
}

/*
 * Reports the IDs of projects subscribed to push notifications as metadata under
 * "PushNotificationSubscribedProjectIds".
 */
using System.Linq;
using System.Threading.Tasks;
using Common.Extension;
using Business.Contract.Service.PushNotification;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
	public class PushNotificationSubscribedProjectIdsMetaDataCollector : IMetaDataCollector
    {
	    private readonly IProjectPushNotificationSubscriptionService _pushNotificationService;

	    /// <summary>
	    /// Works synchronously and wraps the result with Task.FromResult, since the subscription
	    /// service exposes the IDs as a property.
	    /// </summary>
	    public Task<Contract.Provider.MetaData> CollectMetaDataAsync()
	    {
            var value = _pushNotificationService.SubscribedProjectIds;
	        // IDs are joined with a comma and a space, so IDs 3 and 7 give "3, 7", and an empty
	        // collection gives "None".
	        var strValue = value.Count == 0 ? "None" : string.Join(", ", value);
            var metaData = new Contract.Provider.MetaData("PushNotificationSubscribedProjectIds", strValue);
	        
	        return Task.FromResult(metaData);
	    }

	    public PushNotificationSubscribedProjectIdsMetaDataCollector(
            IProjectPushNotificationSubscriptionService pushNotificationService)
	    {
	        pushNotificationService.AssertNotNull(nameof(pushNotificationService));
	        _pushNotificationService = pushNotificationService;
	    }
    }
}

/*
 * Reports push notification state as metadata under "PushNotification": the provider name, whether
 * notifications are enabled, whether the device is registered, and the device token.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.PushNotification.Contract.Service;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
	public class PushNotificationMetaDataCollector : IMetaDataCollector
	{
	    private readonly IPushNotificationService _pushNotificationService;

	    public async Task<Contract.Provider.MetaData> CollectMetaDataAsync()
	    {
	        var isRegistered = await _pushNotificationService.IsRegisteredAsync();
			
	        string token = null;
	        if (isRegistered)
	        {
	            try
	            {
	                // Waits at most one second for the first token. A timeout, a sequence that
	                // ends empty or any other error is swallowed and leaves the token null.
	                token = await _pushNotificationService.DeviceToken
	                    .Timeout(TimeSpan.FromSeconds(1))
	                    .Take(1)
	                    .FirstAsync();
	            }
	            catch
	            {
	            }
	        }
			
            // An unregistered device, a failed wait and a null token emitted by the stream are all
            // reported as "None".
            if (token == null)
            {
                token = "None";
            }

            // This runs after the token step, so a slow token stream delays it by up to one
            // second.
            var isEnabled = await _pushNotificationService.AreNotificationsEnabledAsync().ConfigureAwait(false);
            var attributes = new Dictionary<string, string>
            {
                {"ProviderName", _pushNotificationService.ProviderName},
                {"AreEnabled", isEnabled.ToString()},
                {"IsRegistered", isRegistered.ToString()},
                {"DeviceToken", token}
            };

            return new Contract.Provider.MetaData("PushNotification", attributes);
        }

	    public PushNotificationMetaDataCollector(IPushNotificationService pushNotificationService)
	    {
	        pushNotificationService.AssertNotNull(nameof(pushNotificationService));
	        _pushNotificationService = pushNotificationService;
	    }
	}
}

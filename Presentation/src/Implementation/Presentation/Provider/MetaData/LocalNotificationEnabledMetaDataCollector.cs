/*
 * Reports whether local notifications are enabled as metadata under "LocalNotificationEnabled".
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Notification;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
	public class LocalNotificationEnabledMetaDataCollector : IMetaDataCollector
    {
        private readonly ILocalNotificationService _localNotificationService;

        public async Task<Contract.Provider.MetaData> CollectMetaDataAsync()
        {
            // ConfigureAwait(false) lets the rest of the method continue on any thread, and only
            // the awaited result is used afterwards.
            var isLocalNotificationEnabled = await _localNotificationService.AreNotificationsEnabledAsync().ConfigureAwait(false);

            // The value is the bool's string form, so it is "True" or "False", capitalized.
            return new Contract.Provider.MetaData("LocalNotificationEnabled", isLocalNotificationEnabled.ToString());
        }

        public LocalNotificationEnabledMetaDataCollector(ILocalNotificationService localNotificationService)
        {
            localNotificationService.AssertNotNull(nameof(localNotificationService));
            _localNotificationService = localNotificationService;
        }
	}
}

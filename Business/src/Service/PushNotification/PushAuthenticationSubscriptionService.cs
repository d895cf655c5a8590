/*
 * Registers the device for authentication push notifications with the REST push service and keeps
 * the installation ID in key-value storage between runs. UpdateDeviceTokenAsync only stores the
 * token in memory. SubscribeAsync then sends that token together with the app ID, a lowercased
 * platform name and the stored or freshly generated installation ID. The ID returned by the
 * service is saved back under a fixed key, so later subscriptions reuse it.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.Device;
using Business.Contract.Service.PushNotification;
using Common.Contract.Storage;
using Common.Extension;
using Data.RestApi.Contract.Service.PushNotification;

namespace Business.Service.PushNotification
{
    public class PushAuthenticationSubscriptionService : IPushAuthenticationSubscriptionService
    {
        private class PushAuthenticationRegistration : IPushAuthenticationRegistration
        {
            public string AppId { get; set; }
            public string InstallationId { get; set; }
            public string Platform { get; set; }
            public string DeviceHandle { get; set; }
        }

        /// <summary>
        /// Storage key under which the installation ID is kept; changing it makes previously stored
        /// IDs unreachable.
        /// </summary>
        private const string _installationIdRetrievalKey = "PushAuthenticationRegistrationInstalationId";

        private readonly IStorageService<string, string> _storageService;
        private readonly IDeviceRegistrationService _deviceRegistrationService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IRestApiPushNotificationService _restApiPushNotificationService;
        private readonly Func<string> _appIdProvider;

        /// <summary>
        /// Null until UpdateDeviceTokenAsync is called; SubscribeAsync sends whatever value is held
        /// at that moment.
        /// </summary>
        private string _deviceToken;

        /// <summary>
        /// Instantiates the push notification registration provider.
        /// </summary>
        /// <param name="storageService"></param>
        /// <param name="deviceRegistrationService"></param>
        /// <param name="deviceInfoService"></param>
        /// <param name="restApiPushNotificationService"></param>
        /// <param name="appIdProvider"></param>
        public PushAuthenticationSubscriptionService(IStorageService<string, string> storageService, IDeviceRegistrationService deviceRegistrationService, IDeviceInfoService deviceInfoService, IRestApiPushNotificationService restApiPushNotificationService, Func<string> appIdProvider)
        {
            storageService.AssertNotNull(nameof(storageService));
            deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            restApiPushNotificationService.AssertNotNull(nameof(restApiPushNotificationService));
            appIdProvider.AssertNotNull(nameof(appIdProvider));

            _storageService = storageService;
            _deviceRegistrationService = deviceRegistrationService;
            _deviceInfoService = deviceInfoService;
            _restApiPushNotificationService = restApiPushNotificationService;
            _appIdProvider = appIdProvider;
        }

        /// <summary>
        /// Subscribes the current device to push notification for authentication challenges.
        /// </summary>
        /// <returns></returns>
        public async Task SubscribeAsync()
        {
            var appId = _appIdProvider();
            var deviceInfo = await _deviceInfoService.GenerateDeviceInfoAsync();
            // On first run, or when no ID is stored, a new GUID string becomes the installation ID
            // for this request.
            var installationId = await _storageService.RestoreAsync(_installationIdRetrievalKey) ?? Guid.NewGuid().ToString();

            var registeredInfo = new PushAuthenticationRegistration
            {
                AppId = appId,
                InstallationId = installationId,
                Platform = deviceInfo.Platform.ToLowerInvariant(),
                DeviceHandle = _deviceToken,
            };

            var newInfo = await _restApiPushNotificationService.RegisterPushAuthenticationAsync(registeredInfo);
            // The ID returned by the service is saved rather than the one sent, so any new ID the
            // service issues replaces the local one.
            await _storageService.SaveAsync(_installationIdRetrievalKey, newInfo.InstallationId);
        }

        /// <summary>
        /// Updates the device token in the subscription.
        /// </summary>
        /// <param name="deviceToken">The new device token of the app.</param>
        /// <returns></returns>
        public async Task UpdateDeviceTokenAsync(string deviceToken)
        {
            // Only records the token; no registration is sent until SubscribeAsync runs.
            _deviceToken = deviceToken; 
        }
    }
}

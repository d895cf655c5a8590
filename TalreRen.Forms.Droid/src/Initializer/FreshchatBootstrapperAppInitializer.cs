/*
 * Sets up the Freshchat messenger support service on Android when the messenger feature flag is on
 * and the build config supplies an app id, key and domain. Init starts the service and registers a
 * Firebase message interceptor built from that same service instance. It then forwards each
 * non-empty push device token to the service. If any prerequisite is missing, Init returns before
 * anything starts, so no interceptor or token subscription exists in that case.
 */
using System;
using System.Reactive.Disposables;
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using ApplicationService.PushNotification.Native.Service;
using ApplicationService.Support.Freshchat;
using Common.Extension;
using Presentation.Contract.Provider;
using TalreRen.Forms.Droid.Config;
using TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification;

namespace TalreRen.Forms.Droid.Initializer
{
    public class FreshchatBootstrapperAppInitializer : IBoostrapperAppInitializer
    {
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IAndroidBuildConfigProvider _buildConfigProvider;
        private readonly AndroidFreshchatMessengerSupportService _freshchatMessengerSupportService;
        private readonly IPushNotificationService _pushNotificationService;
        /// <summary>
        /// Holds the device-token subscription; assigning a new subscription disposes the one held
        /// before, so a repeated Init keeps only one forwarding subscription active.
        /// </summary>
        private readonly SerialDisposable _serialDisposable;
        /// <summary>
        /// Builds the interceptor for a given support service, so the interceptor is tied to the
        /// same instance that was initialised.
        /// </summary>
        private readonly Func<AndroidFreshchatMessengerSupportService, FreshchatMessageInterceptor> _freshchatMessageInterceptorFactory;

        public FreshchatBootstrapperAppInitializer(IFeatureFlagProvider featureFlagProvider, IAndroidBuildConfigProvider buildConfigProvider, AndroidFreshchatMessengerSupportService freshchatMessengerSupportService, IPushNotificationService pushNotificationService, Func<AndroidFreshchatMessengerSupportService, FreshchatMessageInterceptor> freshchatMessageInterceptorFactory)
        {
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            buildConfigProvider.AssertNotNull(nameof(buildConfigProvider));
            freshchatMessengerSupportService.AssertNotNull(nameof(freshchatMessengerSupportService));
            pushNotificationService.AssertNotNull(nameof(pushNotificationService));
            freshchatMessageInterceptorFactory.AssertNotNull(nameof(freshchatMessageInterceptorFactory));

            _featureFlagProvider = featureFlagProvider;
            _buildConfigProvider = buildConfigProvider;
            _freshchatMessengerSupportService = freshchatMessengerSupportService;
            _pushNotificationService = pushNotificationService;
            _freshchatMessageInterceptorFactory = freshchatMessageInterceptorFactory;
            _serialDisposable = new SerialDisposable();
        }

        public int Priority => 0;

        public void Init()
        {
            // The checks run in this order: flag, app id, key, domain. The first one that fails
            // ends Init silently, with nothing logged.
            if (!_featureFlagProvider.MessengerSupportServiceEnabled)
            {
                return;
            }

            var appId = _buildConfigProvider.FreshchatAppId;
            if (appId == null)
            {
                return;
            }

            var appKey = _buildConfigProvider.FreshchatAppKey;
            if (appKey == null)
            {
                return;
            }

            var domain = _buildConfigProvider.FreshchatDomain;
            if (domain == null)
            {
                return;
            }

            _freshchatMessengerSupportService.InitAsync(appId, appKey, domain); // no need to await

            // The interceptor is created and registered right after InitAsync is started, without
            // waiting for it to finish.
            var firebaseInterceptor = _freshchatMessageInterceptorFactory(_freshchatMessengerSupportService);
            FirebaseMessagingServiceInterceptor.AddInterceptor(firebaseInterceptor);

            _serialDisposable.Disposable = _pushNotificationService.DeviceToken.Subscribe(token =>
            {
                // Null or empty tokens are skipped, so only a real token is handed to the service.
                if (string.IsNullOrEmpty(token))
                {
                    return;
                }

                _freshchatMessengerSupportService.SetPushRegistrationToken(token);
            });
        }
    }
}

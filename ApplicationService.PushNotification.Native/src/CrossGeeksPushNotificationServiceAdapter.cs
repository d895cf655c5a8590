/*
 * Wraps the plugin's events in Rx streams for device tokens, notifications and errors. Each plugin
 * notification event is converted and passed through a shared buffering gate. Notifications that
 * arrive before anyone subscribes are held and replayed to the first subscriber. Registration
 * calls go straight to the plugin, and the platform subclass supplies the provider name and the
 * enabled and registered checks.
 */
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using Common.Contract.Logger;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace ApplicationService.PushNotification.Native.Service
{
    public abstract class CrossGeeksPushNotificationServiceAdapter : IPushNotificationService
    {
        private readonly ILogger _logger;
        private readonly Plugin.PushNotification.IPushNotification _crossGeeksPushNotificationService;
        private readonly Func<IDictionary<string, object>, IPushNotification> _pushNotificationConverter;
        private readonly ISubject<string> _deviceTokenSubject;
        private readonly IObservable<Notification<IPushNotification>> _notificationObservable;
        private readonly ISubject<Exception> _exceptionSubject;

        public CrossGeeksPushNotificationServiceAdapter(ILogger logger, Plugin.PushNotification.IPushNotification crossGeeksPushNotificationService, Func<IDictionary<string, object>, IPushNotification> pushNotificationConverter)
        {
            logger.AssertNotNull(nameof(logger));
            crossGeeksPushNotificationService.AssertNotNull(nameof(crossGeeksPushNotificationService));
            pushNotificationConverter.AssertNotNull(nameof(pushNotificationConverter));

            _logger = logger;
            _crossGeeksPushNotificationService = crossGeeksPushNotificationService;
            _pushNotificationConverter = pushNotificationConverter;

            // A behavior subject gives each new subscriber the latest token at once. It starts
            // from the plugin's token at construction, and token refresh events then replace that
            // value.
            _deviceTokenSubject = new BehaviorSubject<string?>(_crossGeeksPushNotificationService.Token);
            _crossGeeksPushNotificationService.OnTokenRefresh += (s, e) => _deviceTokenSubject.OnNext(e.Token);

            // Shared by the deferred observable and the event handlers below. The semaphore with
            // count 1 serialises every access to the flag and the buffer. While the flag is true,
            // incoming notifications are stored instead of emitted.
            var shouldBuffer = true;
            var buffer = new List<Notification<IPushNotification>>();
            var semaphore = new SemaphoreSlim(1);
            var notificationSubject = new Subject<Notification<IPushNotification>>();
            // Defer runs this factory once per subscription. The first subscriber turns buffering
            // off and receives a snapshot of the buffer, then live items, and the buffer is then
            // emptied. Example: if two notifications arrive before any subscription, the first
            // subscriber gets both followed by live ones, while a second subscriber gets only
            // later ones.
            _notificationObservable = Observable.Defer(() =>
            {
                try
                {
                    semaphore.Wait();
                    shouldBuffer = false;
                    return notificationSubject.StartWith(buffer.ToArray());
                }
                finally
                {
                    buffer.Clear();
                    semaphore.Release();
                }
            });

            // Every converted notification goes through this gate. The lock lets a notification
            // arriving during a subscription land either in the replayed buffer or in the live
            // subject.
            Action<Notification<IPushNotification>> onNewNotification = n =>
            {
                try
                {
                    semaphore.Wait();
                    if (shouldBuffer)
                    {
                        buffer.Add(n);
                        return;
                    }
                    notificationSubject.OnNext(n);
                }
                finally
                {
                    semaphore.Release();
                }
            };

            _crossGeeksPushNotificationService.OnNotificationReceived += (s, e) =>
            {
                var pushNotification = _pushNotificationConverter(e.Data);
                // The converter may reject a payload by returning null, and such notifications are
                // dropped silently.
                if (pushNotification == null)
                    return;
                onNewNotification(Notification<IPushNotification>.From(NotificationState.Displayed, pushNotification));
            };
            _crossGeeksPushNotificationService.OnNotificationOpened += (s, e) =>
            {
                var pushNotification = _pushNotificationConverter(e.Data);
                if (pushNotification == null)
                    return;
                onNewNotification(Notification<IPushNotification>.From(NotificationState.Opened, pushNotification));
            };
            _crossGeeksPushNotificationService.OnNotificationAction += (s, e) =>
            {
                var pushNotification = _pushNotificationConverter(e.Data);
                // An action event is only reported, as Opened, when its identifier is null or
                // empty. Events carrying an identifier are ignored.
                if (pushNotification == null || !string.IsNullOrEmpty(e.Identifier))
                    return;
                onNewNotification(Notification<IPushNotification>.From(NotificationState.Opened, pushNotification));
            };
            _exceptionSubject = new Subject<Exception>();
            // Only the plugin's error message is kept, wrapped in a plain Exception.
            _crossGeeksPushNotificationService.OnNotificationError += (s, e) => _exceptionSubject.OnNext(new Exception(e.Message));
        }

        public IObservable<Notification<IPushNotification>> Notifications => _notificationObservable;
        public IObservable<string> DeviceToken => _deviceTokenSubject;

        public IObservable<Exception> ThrownExceptions => _exceptionSubject;

        protected ILogger Logger => _logger;
        protected Plugin.PushNotification.IPushNotification CrossGeeksPushNotificationService => _crossGeeksPushNotificationService;

        public abstract string ProviderName { get; }

        public virtual Task RegisterAsync()
        {
            _crossGeeksPushNotificationService.RegisterForPushNotifications();
            return Task.CompletedTask;
        }

        public virtual Task UnregisterAsync()
        {
            _crossGeeksPushNotificationService.UnregisterForPushNotifications();
            // Pushes null so token subscribers see the device as no longer registered.
            _deviceTokenSubject.OnNext(null);
            return Task.CompletedTask;
        }

        public abstract Task<bool> AreNotificationsEnabledAsync();

        public abstract Task<bool> IsRegisteredAsync();
    }
}

/*
 * Declares a contract for a push provider with one notification type, exposing incoming
 * notifications, the device token and errors as observable streams, with async calls to check,
 * make or remove the device's registration.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.PushNotification.Contract;

namespace ApplicationService.PushNotification.Contract.Service
{
    public interface IPushNotificationService<TNotification>
        where TNotification : IPushNotification
    {
        string ProviderName { get; }

        IObservable<Notification<TNotification>> Notifications { get; }

        IObservable<string> DeviceToken { get; }

        IObservable<Exception> ThrownExceptions { get; }

        Task<bool> AreNotificationsEnabledAsync();

        Task<bool> IsRegisteredAsync();

        Task RegisterAsync();

        Task UnregisterAsync();
    }
}

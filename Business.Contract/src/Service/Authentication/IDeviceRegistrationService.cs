using Business.Contract.Model.Authentication;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Business.Contract.Service.Authentication
{
    /// <summary>
    /// Registers this device with the server and makes one-time passwords for it.
    /// </summary>
    public interface IDeviceRegistrationService
    {
        /// <summary>
        /// Assists in providing a displayable view of the device registration current state to the user interface by using the proposed delegates as an observer.
        /// </summary>
        /// <returns>An observable represented state of the device registration.</returns>
        Task<IObservable<IDeviceRegistrationState>> GetDeviceRegistrationStateObservableAsync();

        /// <summary>
        /// Tells whether the device is registered now.
        /// </summary>
        Task<bool> IsDeviceRegisteredAsync();

        /// <summary>
        /// Gets the device registration ID.
        /// </summary>
        Task<string> GetDeviceRegistrationIdAsync();

        /// <summary>
        /// Registers the device; it can be cancelled.
        /// </summary>
        Task RegisterDeviceAsync(CancellationToken? cancellationToken = null);

        /// <summary>
        /// Removes the device registration.
        /// </summary>
        Task UnregisterDeviceAsync(CancellationToken? cancellationToken = null);

        /// <summary>
        /// Makes a time-based one-time password for the registered device.
        /// </summary>
        Task<ITotp> GenerateTotpAsync();
    }
}

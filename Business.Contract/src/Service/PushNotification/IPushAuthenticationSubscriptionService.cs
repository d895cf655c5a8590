using System.Threading.Tasks;

namespace Business.Contract.Service.PushNotification
{
    public interface IPushAuthenticationSubscriptionService
    {
        /// <summary>
        ///     Should be called whenever we receive a new device token.
        /// </summary>
        Task UpdateDeviceTokenAsync(string deviceToken);

        /// <summary>
        /// Will subscribe for notification about revoking credentials for the current authenticated user.
        /// </summary>
        Task SubscribeAsync();
    }
}

using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// Registers this device for push approval, and removes it.
	/// </summary>
	public interface IRestApiDeviceRegistrationService
	{
		Task<ITotpConfiguration> GetNewTotpConfigurationAsync(CancellationToken? cancellationToken = null);

		Task<IDeviceRegistration> RegisterDeviceAsync(IDeviceRegistration deviceRegistration, CancellationToken? cancellationToken = null);

		Task UnregisterDeviceAsync(string registrationId, CancellationToken? cancellationToken = null);
	}
}

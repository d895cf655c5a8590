using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.PushNotification
{
	/// <summary>
	/// Subscribes this installation to pushes; the answer holds the
	/// installation id and projects the server kept.
	/// </summary>
	public interface IRestApiPushNotificationService
	{
		Task<IProjectPushNotificationRegistration> RegisterProjectPushNotificationAsync(IProjectPushNotificationRegistration registration, CancellationToken? cancellationToken = null);

		Task<IPushAuthenticationRegistration> RegisterPushAuthenticationAsync(IPushAuthenticationRegistration registration, CancellationToken? cancellationToken = null);
	}
}

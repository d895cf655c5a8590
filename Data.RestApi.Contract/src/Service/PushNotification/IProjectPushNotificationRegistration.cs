using System.Collections.Generic;

namespace Data.RestApi.Contract.Service.PushNotification
{
	/// <summary>
	/// This app installation's subscription to the pushes of some projects.
	/// </summary>
	public interface IProjectPushNotificationRegistration
	{
		string AppId { get; }

		string InstallationId { get; }

		string Platform { get; }

		string DeviceHandle { get; }

		IEnumerable<string> ProjectIds { get; }
	}
}

namespace Data.RestApi.Contract.Service.PushNotification
{
	/// <summary>
	/// This app installation's subscription to sign-in approval pushes.
	/// </summary>
	public interface IPushAuthenticationRegistration
	{
		string AppId { get; }

		string InstallationId { get; }

		string Platform { get; }

		string DeviceHandle { get; }
	}
}

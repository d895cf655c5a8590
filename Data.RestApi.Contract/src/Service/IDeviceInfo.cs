namespace Data.RestApi.Contract.Service
{
	/// <summary>
	/// The device a registration or installation is made for, as the server stores it.
	/// </summary>
	public interface IDeviceInfo
	{
		string Device { get; }

		string DeviceName { get; }

		string DeviceType { get; }

		string Idiom { get; }

		string Manufacturer { get; }

		string Platform { get; }

		string Version { get; }
	}
}

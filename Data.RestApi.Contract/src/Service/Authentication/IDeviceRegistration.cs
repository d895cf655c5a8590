using System;

namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// A device registered for push approval, with its public key and a first TOTP code.
	/// </summary>
	public interface IDeviceRegistration
	{
		string Id { get; }

		DateTimeOffset CreatedDate { get; }

		IDeviceInfo DeviceInfo { get; }

		string DevicePublicKey { get; }

		string Totp { get; }

		string TotpSecret { get; }
	}
}

namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// The TOTP settings the server gives a device to register with: a Base32
	/// secret, code size, step in seconds and hash mode name.
	/// </summary>
	public interface ITotpConfiguration
	{
		string Secret { get; }

		int Size { get; }

		int Step { get; }

		string Mode { get; }
	}
}

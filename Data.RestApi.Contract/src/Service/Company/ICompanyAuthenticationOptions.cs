namespace Data.RestApi.Contract.Service.Company
{
	/// <summary>
	/// The sign-in features the company turned on.
	/// </summary>
	public interface ICompanyAuthenticationOptions
	{
		bool PushAuthenticationEnabled { get; }

		bool TotpEnabled { get; }

		bool OtpEmailEnabled { get; }

		bool BiometricCheckEnabled { get; }

		bool ReauthenticationEnabled { get; }
	}
}

namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// A registered device's signed approval of a sign-in attempt.
	/// </summary>
	public interface IPushAuthenticationApprovalRequest
	{
		string AuthenticationAttemptId { get; }

		string DeviceRegistrationId { get; }

		string Base64EncodedSignature { get; }
	}
}

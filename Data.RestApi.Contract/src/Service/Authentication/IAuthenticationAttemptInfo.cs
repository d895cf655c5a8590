namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// A started attempt, with whether the user has a registered device that can approve it.
	/// </summary>
	public interface IAuthenticationAttemptInfo : IAuthenticationAttempt
	{
		bool HasRegisteredDevice { get; }
	}
}

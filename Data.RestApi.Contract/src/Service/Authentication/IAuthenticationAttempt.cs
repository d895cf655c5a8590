namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// A sign-in attempt the server started, awaiting a passcode or a push approval.
	/// </summary>
	public interface IAuthenticationAttempt
	{
		string Id { get; }
	}
}

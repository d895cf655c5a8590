namespace Data.RestApi.Contract.Service.Demo
{
	/// <summary>
	/// The user made for a demo account.
	/// </summary>
	public interface IDemoUser
	{
		string EmailAddress { get; }

		string Password { get; }
	}
}

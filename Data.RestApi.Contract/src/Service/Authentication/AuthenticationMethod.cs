namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// How the server signs a user in: None for the app's own login, Web for single sign-on.
	/// </summary>
	public enum AuthenticationMethod
	{
		None,
		Web
	}
}

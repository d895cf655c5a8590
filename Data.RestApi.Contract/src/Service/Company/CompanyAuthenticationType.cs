namespace Data.RestApi.Contract.Service.Company
{
	/// <summary>
	/// The kind of login the company uses, as the server names it.
	/// </summary>
	public enum CompanyAuthenticationType
	{
		Classic,
		TwoFa,
		Passwordless
	}
}

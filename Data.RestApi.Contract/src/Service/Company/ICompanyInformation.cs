namespace Data.RestApi.Contract.Service.Company
{
	/// <summary>
	/// The company behind the server address.
	/// </summary>
	public interface ICompanyInformation
	{
		string Id { get; }

		string DisplayName { get; }

		string LogoUrl { get; }

		string QrCodeUrl { get; }

		string PowerBIGroupId { get; }

		CompanyAuthenticationType AuthenticationType { get; }

		ICompanyAuthenticationOptions AuthenticationOptions { get; }
	}
}

/*
 * Reads the company description with one parameterless GET and returns it as ICompanyInformation,
 * including the switches for each authentication option. The response is read into
 * CompanyInformation, whose AuthenticationOptions property keeps the concrete type for
 * deserialization while the interface sees it as ICompanyAuthenticationOptions.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Company;
using Refit;

namespace Data.RestApi.Service.Company
{
	/// <summary>
	/// Reads the company of the server the app points at.
	/// </summary>
	public class RestApiCompanyService : IRestApiCompanyService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiCompanyService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private ICompanyApi Api => RestApiClient.For<ICompanyApi>(_httpClientFactory);

		public async Task<ICompanyInformation> GetCompanyInformationAsync(CancellationToken? cancellationToken = null)
		{
			return await Api.GetCompanyInformationAsync(cancellationToken ?? CancellationToken.None);
		}

		internal class CompanyInformation : ICompanyInformation
		{
			public string Id { get; set; }
			public string DisplayName { get; set; }
			public string LogoUrl { get; set; }
			public string QrCodeUrl { get; set; }
			public string PowerBIGroupId { get; set; }
			public CompanyAuthenticationType AuthenticationType { get; set; }
			public CompanyAuthenticationOptions AuthenticationOptions { get; set; }

			/// <summary>
			/// This is an explicit implementation. The interface needs
			/// ICompanyAuthenticationOptions, but the public property stays concrete so the
			/// deserializer knows what to create; both return the same object.
			/// </summary>
			ICompanyAuthenticationOptions ICompanyInformation.AuthenticationOptions => AuthenticationOptions;
		}

		internal class CompanyAuthenticationOptions : ICompanyAuthenticationOptions
		{
			/// <summary>
			/// Each flag stays false when the response leaves it out.
			/// </summary>
			public bool PushAuthenticationEnabled { get; set; }
			public bool TotpEnabled { get; set; }
			public bool OtpEmailEnabled { get; set; }
			public bool BiometricCheckEnabled { get; set; }
			public bool ReauthenticationEnabled { get; set; }
		}

		internal interface ICompanyApi
		{
			[Get(RestApiRoutes.Company)]
			Task<CompanyInformation> GetCompanyInformationAsync(CancellationToken cancellationToken);
		}
	}
}

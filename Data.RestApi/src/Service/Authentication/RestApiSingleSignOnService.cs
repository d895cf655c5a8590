/*
 * Calls two GET endpoints of the server through a Refit client built on the authenticated HTTP
 * client factory: one tells how a named user signs in, the other gives that user's single sign-on
 * web address. Each public method turns a missing token into CancellationToken.None, awaits the
 * call and returns the one property of the response envelope.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Authentication;
using Refit;

namespace Data.RestApi.Service.Authentication
{
	/// <summary>
	/// Asks the server how a user signs in and for the single sign-on page of a user.
	/// </summary>
	public class RestApiSingleSignOnService : IRestApiSingleSignOnService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiSingleSignOnService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		/// <summary>
		/// Read on every call, so RestApiClient.For runs each time and this class keeps no client
		/// of its own.
		/// </summary>
		private ISingleSignOnApi Api => RestApiClient.For<ISingleSignOnApi>(_httpClientFactory);

		public async Task<AuthenticationMethod> GetUsersAuthenticationMethodAsync(string userName, CancellationToken? cancellationToken = null)
		{
			return (await Api.GetUsersAuthenticationMethodAsync(userName, cancellationToken ?? CancellationToken.None)).AuthenticationMethod;
		}

		public async Task<string> GenerateSingleSignOnWebAuthenticationUrlAsync(string userName, CancellationToken? cancellationToken = null)
		{
			return (await Api.GenerateSingleSignOnWebAuthenticationUrlAsync(userName, cancellationToken ?? CancellationToken.None)).Url;
		}

		/// <summary>
		/// These envelopes take the JSON responses; the public methods return only their single
		/// property.
		/// </summary>
		internal class UserAuthenticationMethod
		{
			public AuthenticationMethod AuthenticationMethod { get; set; }
		}

		internal class SingleSignOnUrl
		{
			public string Url { get; set; }
		}

		internal interface ISingleSignOnApi
		{
			[Get(RestApiRoutes.UserAuthenticationMethod)]
			Task<UserAuthenticationMethod> GetUsersAuthenticationMethodAsync(string userName, CancellationToken cancellationToken);

			[Get(RestApiRoutes.UserSingleSignOnUrl)]
			Task<SingleSignOnUrl> GenerateSingleSignOnWebAuthenticationUrlAsync(string userName, CancellationToken cancellationToken);
		}
	}
}

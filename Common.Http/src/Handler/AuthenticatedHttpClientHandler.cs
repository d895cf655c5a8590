/*
 * Puts the managed access token on requests that the caller marked with a Bearer Authorization
 * header, and passes every other request through unchanged. The token manager may refresh the
 * token before returning it.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract.Auth;

namespace Common.Http.Handler
{
	public class AuthenticatedHttpClientHandler : DelegatingHandler
	{
		private readonly IAccessTokenManager _accessTokenManager;

		public AuthenticatedHttpClientHandler(IAccessTokenManager accessTokenManager, HttpMessageHandler httpMessageHandler) :base(httpMessageHandler)
		{
			accessTokenManager.AssertNotNull(nameof(accessTokenManager));

			_accessTokenManager = accessTokenManager;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			// Contains is case-sensitive, so a scheme written as "bearer" is passed on untouched.
			if (request.Headers.Authorization == null || !request.Headers.Authorization.Scheme.Contains("Bearer"))
			{
				return await base.SendAsync(request, cancellationToken);
			}

			await SetAccessTokenHeaderAsync(request, cancellationToken);

			return await base.SendAsync(request, cancellationToken);
		}

		private async Task SetAccessTokenHeaderAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var accessToken = await _accessTokenManager.GetAccessTokenAsync(request.RequestUri, cancellationToken);

			// Only the header parameter is replaced; the scheme stays as the caller wrote it.
			request.Headers.Authorization = new AuthenticationHeaderValue(request.Headers.Authorization.Scheme, accessToken);
		}
	}
}

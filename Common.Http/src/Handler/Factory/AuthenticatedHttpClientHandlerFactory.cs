/*
 * Creates authenticated handlers around a given inner handler. Each one shares the single access
 * token manager passed in here, so all clients built from it use the same cached token.
 */
using System.Net.Http;
using Common.Extension;
using Common.Http.Contract.Auth;

namespace Common.Http.Handler.Factory
{
	public class AuthenticatedHttpClientHandlerFactory
	{
		private readonly IAccessTokenManager _accessTokenManager;

		public AuthenticatedHttpClientHandlerFactory(IAccessTokenManager accessTokenManager)
		{
			accessTokenManager.AssertNotNull(nameof(accessTokenManager));

			_accessTokenManager = accessTokenManager;
		}

		public AuthenticatedHttpClientHandler Create(HttpMessageHandler handler)
		{
			return new AuthenticatedHttpClientHandler(_accessTokenManager, handler);
		}
	}
}

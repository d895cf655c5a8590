/*
 * Sends the sign-in requests through a Refit client built over the authenticated HTTP client
 * factory. Calls that answer with a login pass through KeepTokensAsync, which stores the access
 * token with its lifetime and the refresh token before handing the login to the caller. Calls that
 * only start an attempt, request a push, approve one or request an email code return the request
 * without storing anything. Only the push approval call is marked for a Bearer header.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Common.Http.Contract.Auth;
using Data.RestApi.Contract.Service.Authentication;
using Refit;

namespace Data.RestApi.Service.Authentication
{
	/// <summary>
	/// Signs the user in on the server. Each sign-in that answers a login keeps its access token
	/// in the access token manager and its refresh token in the refresh token manager, so later
	/// Bearer requests and token refreshes use them.
	/// </summary>
	public class RestApiAuthenticationService : IRestApiAuthenticationService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;
		private readonly IAccessTokenManager _accessTokenManager;
		private readonly IRefreshTokenManager _refreshTokenManager;

		public RestApiAuthenticationService(IAuthenticatedHttpClientFactory httpClientFactory, IAccessTokenManager accessTokenManager, IRefreshTokenManager refreshTokenManager)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));
			accessTokenManager.AssertNotNull(nameof(accessTokenManager));
			refreshTokenManager.AssertNotNull(nameof(refreshTokenManager));

			_httpClientFactory = httpClientFactory;
			_accessTokenManager = accessTokenManager;
			_refreshTokenManager = refreshTokenManager;
		}

		/// <summary>
		/// Each use asks RestApiClient for a client over the factory, and this class keeps no
		/// client between calls.
		/// </summary>
		private IAuthenticationApi Api => RestApiClient.For<IAuthenticationApi>(_httpClientFactory);

		public Task<ILoginInfo> ClassicAuthenticateWithPasswordAsync(string userName, string password, string clientId = null, CancellationToken? cancellationToken = null)
		{
			// The property names of the anonymous object become the field names of the body. A
			// null cancellation token becomes CancellationToken.None, so the request is not
			// cancelled.
			return KeepTokensAsync(Api.AuthenticateWithPasswordAsync(new { userName, password, clientId }, cancellationToken ?? CancellationToken.None));
		}

		public Task<ILoginInfo> AuthenticateWithRefreshTokenAsync(string refreshToken, string userId, string clientId = null, CancellationToken? cancellationToken = null)
		{
			return KeepTokensAsync(Api.AuthenticateWithRefreshTokenAsync(new { refreshToken, userId, clientId }, cancellationToken ?? CancellationToken.None));
		}

		public Task<ILoginInfo> AuthenticateWithJsonWebTokenAsync(string jwt, string clientId = null, CancellationToken? cancellationToken = null)
		{
			return KeepTokensAsync(Api.AuthenticateWithJsonWebTokenAsync(new { jwt, clientId }, cancellationToken ?? CancellationToken.None));
		}

		/// <summary>
		/// Awaited so that Task&lt;AuthenticationAttemptInfo&gt; can be returned as
		/// Task&lt;IAuthenticationAttemptInfo&gt;, which Task&lt;T&gt; does not convert to by
		/// itself. An attempt carries no tokens, so nothing is stored.
		/// </summary>
		public async Task<IAuthenticationAttemptInfo> AttemptToAuthenticateAsync(string userName, string password, string clientId = null, CancellationToken? cancellationToken = null)
		{
			return await Api.AttemptToAuthenticateAsync(new { userName, password, clientId }, cancellationToken ?? CancellationToken.None);
		}

		public Task RequestPushAuthenticationAsync(IAuthenticationAttempt attempt, CancellationToken? cancellationToken = null)
		{
			// Only the attempt's Id is sent, in the route. No login comes back, so the request
			// task is returned without KeepTokensAsync.
			return Api.RequestPushAuthenticationAsync(attempt.Id, cancellationToken ?? CancellationToken.None);
		}

		public Task<ILoginInfo> AuthenticateWithPasscodeAsync(IAuthenticationAttempt attempt, string passcode, CancellationToken? cancellationToken = null)
		{
			// The passcode finishes the attempt with a login, so its tokens are kept like those of
			// a password sign-in.
			return KeepTokensAsync(Api.AuthenticateWithPasscodeAsync(attempt.Id, new { passcode }, cancellationToken ?? CancellationToken.None));
		}

		public Task ApprovePushAuthenticationAsync(IPushAuthenticationApprovalRequest request, CancellationToken? cancellationToken = null)
		{
			// The attempt id for the route is read from the request, and the whole request is also
			// sent as the body.
			return Api.ApprovePushAuthenticationAsync(request.AuthenticationAttemptId, request, cancellationToken ?? CancellationToken.None);
		}

		public Task<ILoginInfo> WaitPushAuthenticationApprovalAsync(IAuthenticationAttempt attempt, CancellationToken? cancellationToken = null)
		{
			// Completes only when the server answers the wait, and the login it returns is kept
			// like any other.
			return KeepTokensAsync(Api.WaitPushAuthenticationApprovalAsync(attempt.Id, cancellationToken ?? CancellationToken.None));
		}

		public Task RequestEmailOtpAsync(IAuthenticationAttempt attempt, CancellationToken? cancellationToken = null)
		{
			return Api.RequestEmailOtpAsync(attempt.Id, cancellationToken ?? CancellationToken.None);
		}

		/// <summary>
		/// Stores tokens only after the request succeeds. A failed or cancelled request throws out
		/// of the await, and the stored tokens stay as they were.
		/// </summary>
		private async Task<ILoginInfo> KeepTokensAsync(Task<LoginInfo> login)
		{
			var loginInfo = await login;

			// ExpiresIn is in seconds, so a value of 3600 gives the access token a lifetime of one
			// hour.
			_accessTokenManager.SetAccessToken(loginInfo.AccessToken, TimeSpan.FromSeconds(loginInfo.ExpiresIn));
			_refreshTokenManager.RefreshToken = loginInfo.RefreshToken;

			return loginInfo;
		}

		/// <summary>
		/// The user signed in, with the tokens of the session; ExpiresIn is in seconds.
		/// </summary>
		internal class LoginInfo : ILoginInfo
		{
			public string Id { get; set; }
			public string DisplayName { get; set; }
			public string Email { get; set; }
			public DateTimeOffset CreatedDate { get; set; }
			public string Locale { get; set; }
			public string AvatarUrl { get; set; }
			public string AccessToken { get; set; }
			public string RefreshToken { get; set; }
			public int ExpiresIn { get; set; }
		}

		/// <summary>
		/// Answer to starting an attempt; callers read it only through IAuthenticationAttemptInfo.
		/// </summary>
		internal class AuthenticationAttemptInfo : IAuthenticationAttemptInfo
		{
			public string Id { get; set; }
			public bool HasRegisteredDevice { get; set; }
		}

		/// <summary>
		/// Refit builds the client from these attributes. Each attribute gives the verb and route,
		/// a parameter named like a route placeholder fills it, [Body] parameters become the
		/// request body, and the token cancels the HTTP call.
		/// </summary>
		internal interface IAuthenticationApi
		{
			[Post(RestApiRoutes.PasswordAuthentication)]
			Task<LoginInfo> AuthenticateWithPasswordAsync([Body] object credentials, CancellationToken cancellationToken);

			[Post(RestApiRoutes.RefreshTokenAuthentication)]
			Task<LoginInfo> AuthenticateWithRefreshTokenAsync([Body] object credentials, CancellationToken cancellationToken);

			[Post(RestApiRoutes.JsonWebTokenAuthentication)]
			Task<LoginInfo> AuthenticateWithJsonWebTokenAsync([Body] object credentials, CancellationToken cancellationToken);

			[Post(RestApiRoutes.AuthenticationAttempts)]
			Task<AuthenticationAttemptInfo> AttemptToAuthenticateAsync([Body] object credentials, CancellationToken cancellationToken);

			/// <summary>
			/// Returns a plain Task because only the status matters, and Refit throws on an
			/// unsuccessful one.
			/// </summary>
			[Post(RestApiRoutes.AuthenticationAttemptPush)]
			Task RequestPushAuthenticationAsync(string attemptId, CancellationToken cancellationToken);

			[Post(RestApiRoutes.AuthenticationAttemptPasscode)]
			Task<LoginInfo> AuthenticateWithPasscodeAsync(string attemptId, [Body] object passcode, CancellationToken cancellationToken);

			/// <summary>
			/// Sent by the signed-in device that approves another one's attempt.
			/// </summary>
			[Post(RestApiRoutes.AuthenticationAttemptPushApproval)]
			[Headers("Authorization: Bearer")]
			Task ApprovePushAuthenticationAsync(string attemptId, [Body] IPushAuthenticationApprovalRequest request, CancellationToken cancellationToken);

			/// <summary>
			/// Answers once the attempt is approved.
			/// </summary>
			[Get(RestApiRoutes.AuthenticationAttemptPushApproval)]
			Task<LoginInfo> WaitPushAuthenticationApprovalAsync(string attemptId, CancellationToken cancellationToken);

			/// <summary>
			/// Like the push request, this returns no body, so callers learn only whether the
			/// server accepted it.
			/// </summary>
			[Post(RestApiRoutes.AuthenticationAttemptEmailOtp)]
			Task RequestEmailOtpAsync(string attemptId, CancellationToken cancellationToken);
		}
	}
}

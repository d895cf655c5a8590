/*
 * Re-authenticates the current user with the stored refresh token on a background task that
 * callers get from RefreshAccessTokenTaskFactory. The refresh token, the current user's id and the
 * OAuth client id are all read inside the task, so they reflect state when the task runs rather
 * than when the factory is called. Only a rejected refresh token triggers the unauthorized
 * handler, which receives the resource URI that prompted the refresh; that exception then faults
 * the returned task. Any other failure faults the task without involving the handler.
 */
using Business.Contract.Exceptions.Authentication;
using Business.Contract.Manager;
using Business.Contract.Service.Authentication;
using Common.Extension;
using Common.Http.Contract.Auth;
using Presentation.Contract.Handler.Http;
using Presentation.Contract.Provider;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Presentation.Implementation.Business
{
    /// <summary>
    /// Refreshes the access token with the stored refresh token for the current user.
    /// </summary>
    public class RefreshAccessToken
    {
        private readonly IOAuthConfigProvider _oauthConfigProvider;
        private readonly IAuthenticationService _authenticationService;
        private readonly IRefreshTokenManager _refreshTokenManager;
        private readonly IHttpUnauthorizedHandler _httpUnauthorizedHandler;
        private readonly IBusinessContextManager _businessContextManager;

        public RefreshAccessToken(
            IOAuthConfigProvider oauthConfigProvider,
            IAuthenticationService authenticationService,
            IRefreshTokenManager refreshTokenManager,
            IHttpUnauthorizedHandler httpUnauthorizedHandler,
            IBusinessContextManager businessContextManager)
        {
            oauthConfigProvider.AssertNotNull(nameof(oauthConfigProvider));
            authenticationService.AssertNotNull(nameof(authenticationService));
            refreshTokenManager.AssertNotNull(nameof(refreshTokenManager));
            httpUnauthorizedHandler.AssertNotNull(nameof(httpUnauthorizedHandler));
            businessContextManager.AssertNotNull(nameof(businessContextManager));

            _oauthConfigProvider = oauthConfigProvider;
            _authenticationService = authenticationService;
            _refreshTokenManager = refreshTokenManager;
            _httpUnauthorizedHandler = httpUnauthorizedHandler;
            _businessContextManager = businessContextManager;
        }

        /// <summary>
        /// The resource URI is used only as the report target for the unauthorized handler; a null
        /// cancellation token is treated as CancellationToken.None.
        /// </summary>
        public Task RefreshAccessTokenTaskFactory(Uri resourceUri, CancellationToken? cancellationToken)
        {
            var ct = cancellationToken ?? CancellationToken.None;
            // The token is passed to Task.Run as well, so a cancel before start skips the refresh
            // entirely.
            return Task.Run(
                async () =>
                {
                    try
                    {
                        // The same token also reaches the authentication call, so a cancel after
                        // start is left to that service; a current user must be set by the time
                        // the task runs.
                        await _authenticationService.AuthenticateWithRefreshTokenAsync(
                            _refreshTokenManager.RefreshToken,
                            _businessContextManager.CurrentUser.Id,
                            _oauthConfigProvider.OAuthClientId,
                            ct);
                    }
                    catch (AuthenticationIncorrectRefreshTokenException e)
                    {
                        // A rejected refresh token is reported to the unauthorized handler before
                        // the exception is rethrown; "throw e" resets the stack trace.
                        await _httpUnauthorizedHandler.HandleAsync(resourceUri);
                        throw e;
                    }
                },
                ct);
        }
    }
}

/*
 * Authentication contract covering password, refresh token, JSON web token, passcode and push
 * approval sign-ins, plus lookup of a user's authentication method and email one-time password
 * requests. Successful sign-ins are published through one observable that reports the flow, the
 * method and the user.
 */
using Business.Contract.Model.Authentication;
using Business.Contract.Model.User;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Business.Contract.Service.Authentication
{
    public interface IAuthenticationService
    {
        IObservable<(AuthenticationFlowType flow, AuthenticationMethod method, IUser user)> AuthenticationSucessful { get; }

        /// <summary>
        /// The returned method's AuthenticationType tells web from native authentication, and web
        /// methods also carry the URL to open.
        /// </summary>
        Task<IUserAuthenticationMethod> GetUsersAuthenticationMethodAsync(string username, CancellationToken? cancellationToken = null);

        Task AuthenticateWithPasswordAsync(string username, string password, string clientId = null, CancellationToken? cancellationToken = null);

        Task AuthenticateWithRefreshTokenAsync(string refreshToken, string userId, string clientId = null, CancellationToken? cancellationToken = null);

        Task AuthenticateWithJsonWebTokenAsync(string jwt, string clientId = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Unlike the other password sign-in, this one reports its outcome as a bool.
        /// </summary>
        Task<bool> AttemptToAuthenticateAsync(string userName, string password, string clientId = null, CancellationToken? cancellationToken = null);

        Task AuthenticateWithPasscodeAsync(string passcode, CancellationToken? cancellationToken = null);

        Task ApprovePushAuthenticationAsync(string authenticationAttemptId, CancellationToken? cancellationToken = null);

        Task WaitPushAuthenticationApprovalAsync(CancellationToken? cancellationToken = null);

        Task RequestEmailOtpAsync(CancellationToken? cancellationToken = null);
    }
}

/*
 * Declares the sign-in calls. They cover direct sign-in with a password, a refresh token or a JSON
 * web token, and a multi-step flow that starts an attempt with user name and password and finishes
 * it with a passcode or a push approval from a device already signed in.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Data.RestApi.Contract.Service.Authentication
{
	/// <summary>
	/// Signs the user in on the server; a successful sign-in keeps the access and refresh tokens it returns.
	/// </summary>
	public interface IRestApiAuthenticationService
	{
		Task<ILoginInfo> ClassicAuthenticateWithPasswordAsync(string userName, string password, string clientId = null, CancellationToken? cancellationToken = null);

		Task<ILoginInfo> AuthenticateWithRefreshTokenAsync(string refreshToken, string userId, string clientId = null, CancellationToken? cancellationToken = null);

		Task<ILoginInfo> AuthenticateWithJsonWebTokenAsync(string jwt, string clientId = null, CancellationToken? cancellationToken = null);

		/// <summary>
		/// Starts the multi-step flow; the passcode, push, email and wait calls then act on an
		/// attempt.
		/// </summary>
		Task<IAuthenticationAttemptInfo> AttemptToAuthenticateAsync(string userName, string password, string clientId = null, CancellationToken? cancellationToken = null);

		Task RequestPushAuthenticationAsync(IAuthenticationAttempt attempt, CancellationToken? cancellationToken = null);

		Task<ILoginInfo> AuthenticateWithPasscodeAsync(IAuthenticationAttempt attempt, string passcode, CancellationToken? cancellationToken = null);

		Task ApprovePushAuthenticationAsync(IPushAuthenticationApprovalRequest request, CancellationToken? cancellationToken = null);

		Task<ILoginInfo> WaitPushAuthenticationApprovalAsync(IAuthenticationAttempt attempt, CancellationToken? cancellationToken = null);

		Task RequestEmailOtpAsync(IAuthenticationAttempt attempt, CancellationToken? cancellationToken = null);
	}
}

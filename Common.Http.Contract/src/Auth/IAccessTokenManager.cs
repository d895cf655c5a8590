using System;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Http.Contract.Auth
{
	/// <summary>
	/// Keeps the access token and refreshes it when it is missing or expired.
	/// </summary>
	public interface IAccessTokenManager
	{
		Task<string> GetAccessTokenAsync(Uri resourceUri, CancellationToken? cancellationToken = null);

		void SetAccessToken(string accessToken, TimeSpan expiresIn);

		void InvalidateAccessToken();
	}
}

/*
 * Caches one access token with its expiry time and, when a caller asks while the token is missing
 * or near expiry, awaits the injected refresh delegate before returning the cached field. The
 * field is read after that await, so a new token is returned only if SetAccessToken runs before
 * the refresh task completes; otherwise the old or null value comes back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Common.Http.Contract.Auth;

namespace Common.Http.Auth
{
	public class BasicAccesTokenManager : IAccessTokenManager
	{
		private readonly ILogger _logger;
		private readonly Lazy<RefreshAccessTokenTaskFactory> _refreshAccessTokenTaskFactory;
		private DateTime _accessTokenExpiracyDateTime;
		private string _accessToken;

		public BasicAccesTokenManager(ILogger logger, Lazy<RefreshAccessTokenTaskFactory> refreshAccessTokenTaskFactory)
		{
			logger.AssertNotNull(nameof(logger));
			refreshAccessTokenTaskFactory.AssertNotNull(nameof(refreshAccessTokenTaskFactory));

			_logger = logger;
			_refreshAccessTokenTaskFactory = refreshAccessTokenTaskFactory;

			_accessToken = null;
			_accessTokenExpiracyDateTime = DateTime.Now;
		}

		public async Task<string> GetAccessTokenAsync(Uri resourceUri, CancellationToken? cancellationToken = null)
		{
			if (_accessToken == null || IsTokenExpired)
			{
				_logger.Debug("The access token has expired. Trying to refresh it...");

				await _refreshAccessTokenTaskFactory.Value(resourceUri, cancellationToken);
			}

			return _accessToken;
		}

		public void SetAccessToken(string accessToken, TimeSpan expiresIn)
		{
			_logger.Debug("A new access token has been set!");
			_logger.Debug($"Acess token expires in {expiresIn.TotalMinutes} minutes");

			_accessTokenExpiracyDateTime = DateTime.Now + expiresIn;
			_accessToken = accessToken;
		}

		public void InvalidateAccessToken()
		{
			SetAccessToken(null, TimeSpan.Zero);
		}

		/// <summary>
		/// A token counts as expired once less than 15 minutes remain. With expiresIn of 60 minutes
		/// a refresh starts after 45, and any expiresIn under 15 minutes counts as expired at once.
		/// </summary>
		private bool IsTokenExpired => (_accessTokenExpiracyDateTime - DateTime.Now) < TimeSpan.FromMinutes(15);

    }
}

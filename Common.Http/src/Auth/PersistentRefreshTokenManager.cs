/*
 * Keeps the refresh token in an injected string storage service under one fixed key instead of a
 * field, so every get and set goes to storage. Both accessors block the calling thread until the
 * async storage call finishes.
 */
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Common.Http.Contract.Auth;

namespace Common.Http.Auth
{
	public class PersistentRefreshTokenManager : IRefreshTokenManager
	{
		/// <summary>
		/// Not readonly, so code in the same assembly can change the key.
		/// </summary>
		internal static string _refreshTokenStorageKey = "PersistentRefreshTokenManagerKey";
		private readonly ILogger _logger;
		private readonly IStorageService<string, string> _storageService;

		public PersistentRefreshTokenManager(ILogger logger, IStorageService<string, string> storageService)
		{
			logger.AssertNotNull(nameof(logger));
			storageService.AssertNotNull(nameof(storageService));

			_logger = logger;
			_storageService = storageService;
		}

		public string RefreshToken
		{
			get
			{
				return _storageService.RestoreAsync(_refreshTokenStorageKey).GetAwaiter().GetResult();
			}
			
			set
			{
				_logger.Debug("Refresh token persisted");

				_storageService.SaveAsync(_refreshTokenStorageKey, value).GetAwaiter().GetResult();
			}
		}
	}
}

/*
 * Reads, with one parameterless GET, the minimum app versions the server accepts and returns the
 * deserialized AppCompatibility as IAppCompatibility; a missing token becomes
 * CancellationToken.None.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;
using Common.Http.Contract;
using Data.RestApi.Contract.Service.Compatibility;
using Refit;

namespace Data.RestApi.Service.Compatibility
{
	/// <summary>
	/// Reads the lowest app versions the server accepts.
	/// </summary>
	public class RestApiCompatibilityService : IRestApiCompatibilityService
	{
		private readonly IAuthenticatedHttpClientFactory _httpClientFactory;

		public RestApiCompatibilityService(IAuthenticatedHttpClientFactory httpClientFactory)
		{
			httpClientFactory.AssertNotNull(nameof(httpClientFactory));

			_httpClientFactory = httpClientFactory;
		}

		private ICompatibilityApi Api => RestApiClient.For<ICompatibilityApi>(_httpClientFactory);

		public async Task<IAppCompatibility> GetAppCompatibilityAsync(CancellationToken? cancellationToken = null)
		{
			return await Api.GetAppCompatibilityAsync(cancellationToken ?? CancellationToken.None);
		}

		internal class AppCompatibility : IAppCompatibility
		{
			/// <summary>
			/// It has no initializer, so it stays null when the response omits it, unlike the list
			/// properties elsewhere; the version strings are not parsed in this class.
			/// </summary>
			public IDictionary<string, string> MinimumAppVersions { get; set; }
		}

		internal interface ICompatibilityApi
		{
			[Get(RestApiRoutes.AppCompatibility)]
			Task<AppCompatibility> GetAppCompatibilityAsync(CancellationToken cancellationToken);
		}
	}
}
